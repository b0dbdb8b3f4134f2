/*
 * Spawns image placeables on a mesh through the generic PlaceableSpawner_OnMesh base, and supplies
 * the image-specific data sources from the project database. Every lifecycle override here only
 * calls its base implementation. The class therefore differs from its base only in the parent name
 * it reports and in the two structure methods, which return the database's image positions and
 * image placeable data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quamelor.BaseDALMERA.Data;
using Quamelor.ArchDALMERA.Resource.Feature;
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Delegates;

namespace Quamelor.ArchDALMERA.Project
{
    public class ImageLocationSpawner_OnMesh : PlaceableSpawner_OnMesh<ImageTourStartInstance, ImagePlaceableData>
    {
        protected override string ParentName { get { return "Images"; } }

        protected override void OnSetUp(BaseController controller)
        {
            base.OnSetUp(controller);

        }
        protected override void OnBuild(BaseController controller)
        {
            base.OnBuild(controller);

        }
        protected override void OnRemove()
        {
            base.OnRemove();

        }
        protected override void OnClear()
        {
            base.OnClear();

        }
        protected override void OnGatherData()
        {
            base.OnGatherData();

        }
        public override IEnumerator OnApplyData()
        {

            yield return base.OnApplyData();
        }
        protected override void OnSaveData()
        {
            base.OnSaveData();

        }

        // Structure
        protected override PlaceablePositionCollection GetPositionCollection()
        {
            // Read from the project database on every call rather than cached, so whatever
            // database the project controller holds at that moment is used.
            return (ProjectController.GetProjectDatabase().ImagePositions);
        }
        protected override DataAssetOrderedDictionary<PlaceableDataId, ImagePlaceableData> GetPlaceableDatabase()
        {
            // Must come from the same database as the positions above, so that placeables and
            // their data describe the same project.
            return (ProjectController.GetProjectDatabase().ImagePlaceableData);
        }
    }
}
