/*
 * Specializes the on-mesh placeable spawner for cutout sections. Both the positions and the
 * placeable data come from the current project's database, and instances are grouped under a
 * parent named CutoutSections. Only these two sources and the parent name are set here.
 */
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
using Quamelor.ArchStructureDALMERA;

namespace Quamelor.ArchDALMERA.Project
{
    public class CutoutSpawner_OnMesh : PlaceableSpawner_OnMesh<CutoutSectionInstance, CutoutPlaceableData>
    {
        override protected string ParentName => "CutoutSections";

        protected override PlaceablePositionCollection GetPositionCollection()
        {
            return ProjectController.GetProjectDatabase().CutoutPositions;
        }
        protected override DataAssetOrderedDictionary<PlaceableDataId, CutoutPlaceableData> GetPlaceableDatabase()
        {
            return ProjectController.GetProjectDatabase().CutoutPlaceableData;
        }
    }
}
