/*
 * Builds a snapshot of which dataslots are targeted by enabled controllers. The constructor first
 * marks every known dataslot false. Then, for each connection flagged true, it fetches the
 * controller through the supplied delegate, marks that controller's dataslot true and files the
 * controller under it. Missing controllers are logged and skipped. Queries return fresh lists,
 * either for one dataslot or gathered over the dataslots a placement layer selects for a target
 * type.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Databasing;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchDALMERA.Project.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class PlacementTargetState<C, D>
        where C : BaseController, new()
        where D : BaseDataslot, new()
    {
        /// <summary>
        /// States gets one entry per dataslot passed to the constructor. EnabledControllers only
        /// gains keys for dataslots that have at least one enabled controller.
        /// </summary>
        [Header("Stats")]
        public IdDictionary<DataslotId, bool>       States = new IdDictionary<DataslotId, bool>();
        public IdDictionary<DataslotId, List<C>>    EnabledControllers = new IdDictionary<DataslotId, List<C>>();

        public PlacementTargetState(IdDictionary<ConnectionId, bool> controllerStates, GetControllerDelegate<C> controllerAccess, IdDictionary<DataslotId, D> dataslots) {
            // Must run first, because EnableTarget only changes existing keys. A controller whose
            // dataslot is missing from dataslots is still filed in EnabledControllers, but gets no
            // States entry.
            LoadDisabledStates(dataslots);
            foreach (KeyValuePair<Id<ConnectionId>, bool> iteration in controllerStates) {
                // Connections flagged false are ignored entirely.
                if (iteration.Value) {
                    DBug.Log("Checking Dataslot of Controller: " + iteration.Key.ToString(), "Quamelor.ArchDALMERA.Project.PlacementTargetState::PlacementTargetState", VerbosityLevel.VERBOSE);
                    Id<ConnectionId>       connectionId    = iteration.Key;
                    C                      controller      = controllerAccess(connectionId);
                    if (controller == null) { DBug.Log("Controller doesn't exist: " + iteration.Key.ToString(), "Quamelor.ArchDALMERA.Project.PlacementTargetState::PlacementTargetState", VerbosityLevel.CRITICAL); continue; }
                    Id<DataslotId>         dataslotId      = controller.GetDataslotId();
                    EnableTarget(dataslotId);
                    AddController(dataslotId, controller);
                }
            }
        }

        private void LoadDisabledStates(IdDictionary<DataslotId, D> dictionary) {
            foreach (var each in dictionary) {
                // Only the keys are used; the dataslot values are never read.
                States.Add(each.Key, false);
            }
        }
        private void EnableTarget(Id<DataslotId> target) {
            // Unknown targets are left out rather than added.
            if (States.ContainsKey(target)) {
                States[target] = true;
            }
        }
        private void AddController(Id<DataslotId> target, C controller) {
            // Several controllers can share a dataslot and accumulate in call order. For example,
            // two enabled connections resolving to dataslot X give X a two-item list.
            if (!EnabledControllers.ContainsKey(target)) {
                EnabledControllers.Add(target, new List<C>());
            }
            EnabledControllers[target].Add(controller);
        }

        public List<C> GetEnabledControllers(Id<DataslotId> target) {
            // Returns a copy, so callers can't change the stored list. The result is empty when
            // the dataslot has no enabled controller.
            List<C> enabledControllers = new List<C>();
            if (!EnabledControllers.ContainsKey(target)) { return enabledControllers; }

            foreach (C controller in EnabledControllers[target]) {
                enabledControllers.Add(controller);
            }
            return enabledControllers;
        }
        public List<C> GetEnabledControllers(PlacementLayer layer, PlacementTargetType targetType) {
            List<C> enabledControllers = new List<C>();
            // Results are concatenated in the order of the layer's selected ids; an id listed
            // twice contributes its controllers twice.
            foreach (Id<DataslotId> id in layer.SelectedDataslotIds[targetType]) {
                enabledControllers.AddRange(GetEnabledControllers(id));
            }
            return enabledControllers;
        }
    }
}
