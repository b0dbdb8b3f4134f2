/*
 * Adapts the mesh placeable spawner to vista instances. It supplies the parent name, reads
 * positions from the project database's VistaPositions and reads placeable data from its
 * VistaPlaceableData.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Character.Vista;



using Quamelor.ArchDALMERA.Placeable;

using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class VistaSpawner_OnMesh : PlaceableSpawner_OnMesh<VistaInstance, VistaPlaceableData>
    {
        #region data

        protected override string ParentName
        {
            get { return "Standpunkte"; }
        }

        #endregion

        #region Placeable Resources & Data

        protected override PlaceablePositionCollection GetPositionCollection()
        {
            return ProjectController.GetProjectDatabase().VistaPositions;
        }

        protected override DataAssetOrderedDictionary<PlaceableDataId, VistaPlaceableData> GetPlaceableDatabase()
        {
            // Without a controller, returns an empty dictionary instead of reading the database;
            // GetPositionCollection makes no such check.
            if (ProjectController == null)
                return new DataAssetOrderedDictionary<PlaceableDataId, VistaPlaceableData>();

            return ProjectController.GetProjectDatabase().VistaPlaceableData;
        }

        #endregion
    }
}
