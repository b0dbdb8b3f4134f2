/*
 * Spawner variant for placeables positioned on an image, built on the instance-tracking spawner.
 * GetEnabledLocations asks the PlacementLayerToggler for the enabled layers and returns the
 * matching image positions from the subclass's position collection. Setup forwards to the base so
 * the layer-toggle subscription is still made. The other lifecycle steps do nothing here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Placeable;

namespace Quamelor.ArchDALMERA.Project
{
    public class PlaceableSpawner_OnImage<I, D> : PlaceableInstanceSpawner<I, D>
        where I : PlaceableInstance<D>
        where D : BasePlaceableData
    {
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.ModulesSetUp };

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
        /// Queries the toggler on each call, so the result reflects the layers enabled at that
        /// moment; it needs GetPositionCollection to be overridden.
        /// </summary>
        public List<ImagePlaceablePosition> GetEnabledLocations() {
            return GetPositionCollection().GetPositions_OnImage(ProjectController.PlacementLayerToggler.GetEnabledLayers());
        }

        protected override void OnSetUp(BaseController controller) {
            base.OnSetUp(controller);
        }
        protected override void OnBuild(BaseController controller) {
        }
        protected override void OnRemove() {
        }
        /// <summary>
        /// Kept forwarding so that clearing still calls DespawnAll in the base.
        /// </summary>
        protected override void OnClear() {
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
