/*
 * Binds the generic on-image spawner to image placeables. It supplies the project database's
 * ImagePositions as the position collection and its ImagePlaceableData as the data store. The base
 * classes read both when listing enabled locations and when looking up or ordering placeable data.
 * Every lifecycle override here only forwards to the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Databasing;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Placeable;

namespace Quamelor.ArchDALMERA.Project
{
    public class ImageLocationSpawner_OnImage : PlaceableSpawner_OnImage<ImageInstance, ImagePlaceableData>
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
        /// Fetches the database from ProjectController on every call rather than caching it, so the
        /// collection follows whatever database is current at that moment.
        /// </summary>
        protected override PlaceablePositionCollection GetPositionCollection() {
            return ProjectController.GetProjectDatabase().ImagePositions;
        }

        /// <summary>
        /// Used by the base for id lookups and as the reference order when instances or active data
        /// are returned ordered.
        /// </summary>
        protected override DataAssetOrderedDictionary<PlaceableDataId, ImagePlaceableData> GetPlaceableDatabase() {
            return ProjectController.GetProjectDatabase().ImagePlaceableData;
        }
    }
}
