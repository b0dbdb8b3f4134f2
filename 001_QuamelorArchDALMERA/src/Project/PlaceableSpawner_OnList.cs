/*
 * Spawner variant for placeables shown as list entries rather than as spawned instances. It keeps
 * ListPlaceablePosition entries per placement layer in ActivePositions. It derives active data
 * from their data ids, resolving each id through the placeable database. GetEnabledLocations reads
 * list positions for the layers that the PlacementLayerToggler reports as enabled. Setup and clear
 * forward to the base; the other lifecycle steps do nothing here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Placeable;

namespace Quamelor.ArchDALMERA.Project
{
    public class PlaceableSpawner_OnList<D> : PlaceableSpawner<D> where D : BasePlaceableData
    {
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.ModulesSetUp };

        /// <summary>
        /// Keyed by placement layer. Lists may contain null entries, which GetActiveData skips.
        /// </summary>
        protected Dictionary<Id<PlacementLayerId>, List<ListPlaceablePosition>> ActivePositions = new Dictionary<Id<PlacementLayerId>, List<ListPlaceablePosition>>();
        protected override void SpawnPlacementLayer(Id<PlacementLayerId> placementLayerId) {
            var placementLayer = ProjectController.GetProjectDatabase().PlacementLayers[placementLayerId];
            var positionCollection = GetPositionCollection();
            
            DBug.NOT_YET_IMPLEMENTED();
        }
        protected override void DespawnAll() {
        }
        protected override void DespawnPlacementLayer(Id<PlacementLayerId> placementLayer) {
        }

        /// <summary>
        /// Evaluated on each call against the currently enabled layers; it needs
        /// GetPositionCollection to be overridden.
        /// </summary>
        public List<ListPlaceablePosition> GetEnabledLocations() {
            return GetPositionCollection().GetPositions_OnList(ProjectController.PlacementLayerToggler.GetEnabledLayers());
        }
        /// <summary>
        /// Unlike the instance spawner, the data is not read from the position itself: each data id
        /// is looked up in the placeable database.
        /// </summary>
        public override DataAssetOrderedDictionary<PlaceableDataId, D> GetActiveData() {
            DataAssetOrderedDictionary<PlaceableDataId, D> activeAssetList = new DataAssetOrderedDictionary<PlaceableDataId, D>();
            foreach (KeyValuePair<Id<PlacementLayerId>, List<ListPlaceablePosition>> eachPair in ActivePositions) {
                foreach (ListPlaceablePosition position in eachPair.Value) {
                    if (position == null) { continue; }
                    Id<PlaceableDataId> dataId = position.DataId;
                    // Positions sharing a data id yield a single entry. For example, positions
                    // referencing ids 5, 5 and 7 give two entries, added in the order first seen.
                    if (!activeAssetList.ContainsKey(dataId)) {
                        // One database lookup per distinct id, through GetPlaceableData.
                        activeAssetList.Add(dataId, GetPlaceableData(dataId));
                    }
                }
            }
            return activeAssetList;
        }

        protected override void OnSetUp(BaseController controller) {
            base.OnSetUp(controller);
        }
        protected override void OnBuild(BaseController controller) {
        }
        protected override void OnRemove() {
        }
        protected override void OnClear() {
            // Forwarding keeps the base behaviour of calling DespawnAll on clear.
            base.OnClear();
        }
        protected override void OnGatherData() {
        }
        /// <summary>
        /// Replaces the base OnApplyData without calling it and only logs.
        /// </summary>
        public override IEnumerator OnApplyData() {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.PlaceableSpawner_List::OnApplyData");
            yield break;
        }
        protected override void OnSaveData() {
        }
    }
}
