/*
 * Serializable layer asset that names a set of dataslots per placement target type and writes that
 * map to JSON as an object keyed by the enum names.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using System.Collections.Generic;

namespace Quamelor.ArchDALMERA.Placeable
{
    [System.Serializable]
    public class PlacementLayer : DataAsset<PlacementLayerId>
    {
        public override JSONNode ToJSON()
        {
            JSONNode jsonObject = base.ToJSON();
            jsonObject["SelectedDataslotIds"] = JSONNode.Empty();
            foreach (KeyValuePair<PlacementTargetType, IdList<DataslotId>> jsonDataslotGroup in SelectedDataslotIds)
            {
                jsonObject["SelectedDataslotIds"][jsonDataslotGroup.Key.ToString()] = jsonDataslotGroup.Value.ToJSON();
            }
            return jsonObject;
        }
        public override void ParseJSON(JSONNode value)
        {
            base.ParseJSON(value);
            // Each key is turned back into the enum and its id list is parsed. Dictionary.Add
            // throws if the layer already holds that target type, so this expects an empty map.
            foreach (string key in value["SelectedDataslotIds"].Keys)
            {
                PlacementTargetType jsonTargetType = EnumHelper.StringToEnum<PlacementTargetType>(key);
                IdList<DataslotId> selectedDataslots = new IdList<DataslotId>();
                selectedDataslots.ParseJSON(value["SelectedDataslotIds"][key]);
                SelectedDataslotIds.Add(jsonTargetType, selectedDataslots);
            }
        }


        public string PlacementLayerName = "New PlacementLayer";
        public 
            Dictionary<PlacementTargetType, IdList<DataslotId>> SelectedDataslotIds =
                new Dictionary<PlacementTargetType, IdList<DataslotId>>();
    }
}
