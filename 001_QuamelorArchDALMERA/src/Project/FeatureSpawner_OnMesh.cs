/*
 * Specializes the on-mesh placeable spawner for features, parented under Features. Positions come
 * from the current project's database, but the placeable data comes from the FeatureLibrary
 * singleton, so feature definitions are read from the library and not from the project. Every
 * lifecycle override only forwards to the base class.
 */
using System.Collections;
using System.Collections.Generic;

using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchDALMERA.Resource.Feature;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Painter;

using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class FeatureSpawner_OnMesh : PlaceableSpawner_OnMesh<FeatureInstance, FeaturePlaceableData>
    {
        override protected string ParentName => "Features";

        protected override void OnSetUp(BaseController controller) { base.OnSetUp(controller); }
        protected override void OnBuild(BaseController controller) { base.OnBuild(controller); }
        protected override void OnRemove() { base.OnRemove(); }
        protected override void OnClear() { base.OnClear(); }
        protected override void OnGatherData() { base.OnGatherData(); }
        public override IEnumerator OnApplyData()
        {
            // Yields the base enumerator, which Unity runs as a nested coroutine when this method
            // is itself run by StartCoroutine.
            yield return base.OnApplyData();
        }

        protected override void OnSaveData() { base.OnSaveData(); }

        protected override PlaceablePositionCollection GetPositionCollection() { return ProjectController.GetProjectDatabase().FeaturePositions; }
        protected override DataAssetOrderedDictionary<PlaceableDataId, FeaturePlaceableData> GetPlaceableDatabase() { return FeatureLibrary.Instance.GetData().FeaturePlaceableData; }
    }
}
