/*
 * Runtime on/off state for a placement layer. The constructor copies the layer's selected
 * dataslots per target type, all starting off. RefreshTargets replaces the state of one target
 * type from an outside map, and GetIsEnabled reports whether any dataslot of any type is on.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using System.Collections.Generic;

namespace Quamelor.ArchDALMERA.Placeable
{
    public class PlacementLayerState
    {
        public Dictionary<PlacementTargetType, IdDictionary<DataslotId, bool>> TargetStates = new Dictionary<PlacementTargetType, IdDictionary<DataslotId, bool>>();
        public PlacementLayerState(PlacementLayer layer)
        {
            DBug.Log(layer.Id.ToString(), VerbosityLevel.Comprehensive);
            foreach (KeyValuePair<PlacementTargetType, IdList<DataslotId>> jsonDataslotGroup in layer.SelectedDataslotIds)
            {
                if (!TargetStates.ContainsKey(jsonDataslotGroup.Key))
                {
                    TargetStates.Add(jsonDataslotGroup.Key, new IdDictionary<DataslotId, bool>());
                }
                foreach (Id<DataslotId> dataslot in jsonDataslotGroup.Value)
                {
                    // Duplicate ids in a layer's list collapse into one entry.
                    if (!TargetStates[jsonDataslotGroup.Key].ContainsKey(dataslot))
                    {
                        TargetStates[jsonDataslotGroup.Key].Add(dataslot, false);
                    }
                }
            }
        }
        public void RefreshTargets(PlacementTargetType targetType, IdDictionary<DataslotId, bool> targetStates)
        {
            DBug.Log("targetStates" + targetStates.ToString(), VerbosityLevel.Comprehensive);
            // Target types the layer never selected are ignored, so a refresh cannot add new types
            // or dataslots.
            if (!TargetStates.ContainsKey(targetType))
            {
                DBug.Log("TargetStates doesn't contain targetType", VerbosityLevel.Comprehensive);
                return;
            }
            
            // Clearing first means dataslots absent from the given map, or mapped to false, end up
            // off. Example: layer slots A, B and C with input {A: true, C: false, D: true} leave
            // only A on.
            DisableTargets(targetType);
            FindEnabledTargets(targetType, targetStates);
        }
        private void DisableTargets(PlacementTargetType type)
        {
            foreach (Id<DataslotId> key in TargetStates[type].Keys)
            {
                TargetStates[type][key] = false;
            }
        }
        private void FindEnabledTargets(PlacementTargetType type, IdDictionary<DataslotId, bool> appliedStates)
        {
            DBug.Log("", VerbosityLevel.Comprehensive);
            foreach (Id<DataslotId> key in TargetStates[type].Keys)
            {
                if (appliedStates.ContainsKey(key) && appliedStates[key])
                {
                    TargetStates[type][key] = true;
                }
            }
        }
        public bool GetIsEnabled()
        {
            foreach (var groupState in TargetStates)
            {
                foreach (var dataslotState in groupState.Value)
                {
                    // One enabled dataslot anywhere is enough, and an empty state returns false.
                    if (dataslotState.Value) { return true; }
                }
            }
            return false;
        }
    }
}
