/*
 * Spawns and removes a layer's mesh geometry as the layer is switched on and off. OnSetUp
 * subscribes to the layer toggler's event, which carries the controller it concerns, and
 * OnEnDisableLayer ignores calls meant for other layers. DeSpawn builds the object through the
 * Bundle component from the mesh geometry of this layer's connection and registers it with the
 * project painter; on removal it unregisters the object before destroying it. Applying data syncs
 * with the toggler's stored state, and OnClear removes the geometry.
 */
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Painter;

using System.Collections;

using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class LayerGeometry : LayerComponent
    {
        [Header("Connections")]
        GameObject SpawnedObject;

        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.BundleLoaded };

        public bool GetIsSpawned() { return SpawnedObject != null; }
        bool GetIsSpawnable() { return !GetIsSpawned(); }
        bool GetIsDespawnable() { return GetIsSpawned(); }

        /// <summary>
        /// True only when doSpawn differs from the current state, which makes repeated DeSpawn
        /// calls no-ops.
        /// </summary>
        bool GetChangesSpawning(bool doSpawn)
        {
            if (GetIsSpawned() == doSpawn) return false;
            return true;
        }

        void OnEnDisableLayer(LayerController controller, bool doEnter)
        {
            // Every layer's subscriber receives the event, so the controller is compared by
            // reference.
            if (controller != LayerController) return;

            DBug.Log(doEnter, "Quamelor.ArchDALMERA.Project.LayerGeometry::OnEnterLeaveModel", VerbosityLevel.MORE_INFORMATION);
            DeSpawn(doEnter);
        }

        void DeSpawn(bool doSpawn)
        {
            if (!GetChangesSpawning(doSpawn)) return;
            if (doSpawn)
            {
                DBug.Log("Spawn", "Quamelor.ArchDALMERA.Project.LayerGeometry::DeSpawn", VerbosityLevel.MORE_INFORMATION);
                SpawnedObject = LayerController.ProjectInstance.GetProjectController().Bundle.CreateMeshInstance(LayerController.GetProjectDatabase().MeshGeometry[LayerController.Connection.GeometryId]);
                GameObjectHelper.SetLayerRecursively(SpawnedObject, 10);
                // worldPositionStays false keeps the instance's local transform, placing it
                // relative to the geometry space.
                SpawnedObject.transform.SetParent(LayerController.Transformer.GeometrySpace.GetTransform(), false);
            }

            // Runs between the two branches: on spawn the new object is added, and on removal it
            // is removed while still alive, before Destroy.
            LayerController.ProjectInstance.GetProjectController().ProjectPainter.AddRemoveMesh(doSpawn, SpawnedObject);

            if (!doSpawn)
            {
                DBug.Log("Despawn", "Quamelor.ArchDALMERA.Project.LayerGeometry::Despawn", VerbosityLevel.MORE_INFORMATION);

                Destroy(SpawnedObject);
                SpawnedObject = null;
            }
        }

        protected override void OnSetUp(BaseController controller)
        {
            base.OnSetUp(controller);
            LayerController.ProjectInstance.GetProjectController().LayerToggler.EnDisableLayerEvent += OnEnDisableLayer;
        }
        protected override void OnBuild(BaseController controller) { }
        protected override void OnRemove() { }
        protected override void OnClear() 
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.LayerGeometry::OnClear", VerbosityLevel.MAXIMUM_INFORMATION);
            DeSpawn(false); 
        }
        protected override void OnGatherData() { }
        public override IEnumerator OnApplyData()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.LayerGeometry::OnApplyData", VerbosityLevel.MORE_INFORMATION);
            // Loading clears first, so a layer enabled before this component loaded gets its geometry back.
            DeSpawn(LayerController.ProjectInstance.GetProjectController().LayerToggler.GetLayerStates().GetId(LayerController.GetConnectionId()));
            yield break;
        }
        protected override void OnSaveData() { }
    }
}
