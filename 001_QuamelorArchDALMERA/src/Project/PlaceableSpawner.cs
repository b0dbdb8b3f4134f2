/*
 * Base for components that show placeables per placement layer. On setup it subscribes to the
 * PlacementLayerToggler's enable/disable event. Each toggle spawns or despawns that layer and then
 * raises OnLocationsChanged_Delegate. Subclasses override GetPositionCollection,
 * GetPlaceableDatabase and the spawn and despawn methods; the base versions only log a critical
 * message and return null where a value is expected. Clearing despawns everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Databasing;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Placeable;

namespace Quamelor.ArchDALMERA.Project
{
    public class PlaceableSpawner<D> : ProjectComponent
        where D : BasePlaceableData
    {
        /// <summary>
        /// Raised after every layer toggle, once the spawn or despawn has finished, so listeners
        /// see the updated state.
        /// </summary>
        public Quamelor.BaseDALMERA.Delegates.Raise OnLocationsChanged_Delegate;
        /// <summary>
        /// Lists ModulesSetUp as the requirement; a new array is built on each read.
        /// </summary>
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.ModulesSetUp };

        protected void OnEnDisablePlacementLayer(Id<PlacementLayerId> placementLayer, bool doEnable) {
            DBug.Log(placementLayer.ToString() + " enable: " + doEnable.ToString(), "Quamelor.ArchDALMERA.Project.PlaceableSpawner::OnEnDisablePlacementLayer");
            // The flag picks exactly one path: true spawns the layer, false despawns it.
            if (doEnable) {SpawnPlacementLayer(placementLayer);}
            else          {DespawnPlacementLayer(placementLayer);}

            // Checked for null because no listener need be attached.
            if (OnLocationsChanged_Delegate != null) { OnLocationsChanged_Delegate(); }
        }
        /// <summary>
        /// Linear filter that keeps the input order. For positions on layers A, B, A filtered for
        /// A, it returns the first and third; with no match it returns an empty list.
        /// </summary>
        protected List<T> GetPositionsOnLayer<T>(Id<PlacementLayerId> layer, List<T> filtered) where T : BasePlaceablePosition {
            List<T> layerList = new List<T>();
            foreach (T position in filtered) {
                if (position.PlacementLayerId == layer) {
                    layerList.Add(position);
                }
            }
            return layerList;
        }
        /// <summary>
        /// Resolves through GetPlaceableDatabase, so it depends on a subclass overriding that
        /// method.
        /// </summary>
        protected D GetPlaceableData(Id<PlaceableDataId> id) {
            return GetPlaceableDatabase().GetId(id);
        }

        protected override void OnSetUp(BaseController controller) {
            base.OnSetUp(controller);
            // From here on, every toggle of a placement layer reaches OnEnDisablePlacementLayer.
            ProjectController.PlacementLayerToggler.EnDisablePlacementLayerEvent += OnEnDisablePlacementLayer;
        }
        protected override void OnBuild(BaseController controller) {
        }
        protected override void OnRemove() {
        }
        protected override void OnClear() {
            // Clearing removes everything spawned, through the subclass's DespawnAll.
            DespawnAll();
        }
        protected override void OnGatherData() {
        }
        public override IEnumerator OnApplyData() {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.PlaceableSpawner::OnApplyData");
            yield break;
        }
        protected override void OnSaveData() {
        }

        protected virtual PlaceablePositionCollection GetPositionCollection() {
            DBug.Log("This function needs to be overridden!", "Quamelor.ArchDALMERA.Project.PlaceablePositionSpawner::GetPositionCollection", VerbosityLevel.CRITICAL);
            return null;
        }
        protected virtual DataAssetOrderedDictionary<PlaceableDataId, D> GetPlaceableDatabase() {
            DBug.Log("This function needs to be overridden!", "Quamelor.ArchDALMERA.Project.PlaceablePositionSpawner::GetPlaceableDatabase", VerbosityLevel.CRITICAL);
            return null;
        }
        /// <summary>
        /// The base version yields an empty dictionary; subclasses build it from what they have
        /// spawned or listed.
        /// </summary>
        public virtual DataAssetOrderedDictionary<PlaceableDataId, D> GetActiveData() {
            return new DataAssetOrderedDictionary<PlaceableDataId, D>();
        }
        /// <summary>
        /// Calls GetActiveData once and passes the result, together with the full database, to
        /// SyncDictionaryOrder.
        /// </summary>
        public DataAssetOrderedDictionary<PlaceableDataId, D> GetActiveData_Ordered() {
            return IdOrderedDictionary<PlaceableDataId, D>.SyncDictionaryOrder<DataAssetOrderedDictionary<PlaceableDataId, D>, D>(GetActiveData(), GetPlaceableDatabase());
        }

        protected virtual void SpawnPlacementLayer(Id<PlacementLayerId> placementLayerId) {
            DBug.Log("This function needs to be overridden!", "Quamelor.ArchDALMERA.Project.PlaceablePositionSpawner::SpawnPlacementLayer", VerbosityLevel.CRITICAL);
        }
        protected virtual void DespawnAll() {
            DBug.Log("This function needs to be overridden!", "Quamelor.ArchDALMERA.Project.PlaceablePositionSpawner::DespawnAll", VerbosityLevel.CRITICAL);
        }
        protected virtual void DespawnPlacementLayer(Id<PlacementLayerId> placementLayer) {
            DBug.Log("This function needs to be overridden!", "Quamelor.ArchDALMERA.Project.PlaceablePositionSpawner::DespawnPlacementLayer", VerbosityLevel.CRITICAL);
        }
    }
}
