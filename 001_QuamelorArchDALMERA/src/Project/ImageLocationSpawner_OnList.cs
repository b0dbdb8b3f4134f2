/*
 * Binds the list-based spawner to image placeables, supplying the same ImagePositions collection
 * and ImagePlaceableData store as the on-image variant. The base class resolves list positions and
 * their data ids through these. The lifecycle overrides only forward to the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Databasing;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Placeable;

namespace Quamelor.ArchDALMERA.Project
{
    public class ImageLocationSpawner_OnList : PlaceableSpawner_OnList<ImagePlaceableData>
    {
        protected override void OnSetUp(BaseController controller) {
            base.OnSetUp(controller);
        }
        protected override void OnBuild(BaseController controller) {
            base.OnBuild(controller);
        }
        protected override void OnRemove() {
            base.OnRemove();
        }
        protected override void OnClear() {
            base.OnClear();
        }
        protected override void OnGatherData() {
            base.OnGatherData();
        }
        public override System.Collections.IEnumerator OnApplyData() {
            yield return base.OnApplyData();
        }
        protected override void OnSaveData() {
            base.OnSaveData();
        }

        /// <summary>
        /// Read fresh from ProjectController on each call; GetEnabledLocations in the base filters
        /// this collection by the enabled layers.
        /// </summary>
        protected override PlaceablePositionCollection GetPositionCollection() {
            return ProjectController.GetProjectDatabase().ImagePositions;
        }

        /// <summary>
        /// GetActiveData in the base resolves every list position's data id through this
        /// dictionary.
        /// </summary>
        protected override DataAssetOrderedDictionary<PlaceableDataId, ImagePlaceableData> GetPlaceableDatabase() {
            return ProjectController.GetProjectDatabase().ImagePlaceableData;
        }
    }
}
