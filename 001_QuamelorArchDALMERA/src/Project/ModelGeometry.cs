/*
 * Spawns and removes one model's mesh geometry as the model is entered and left. OnSetUp
 * subscribes to the owning controller's EnterLeaveNodeEvent, so no filtering by controller is
 * needed, and OnApplyData syncs with the model toggler's stored state for this connection. DeSpawn
 * creates the object through the Bundle component from the mesh geometry of the model's
 * connection, puts it on layer 10 under the transformer's geometry space, and registers it with
 * the project painter. Removal unregisters it before destroying it.
 */
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Painter;

using System.Collections;

using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class ModelGeometry : ModelComponent
    {
        [Header("Connections")]
        public GameObject SpawnedObject;

        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.BundleLoaded };

        public bool GetIsSpawned() { return SpawnedObject != null; }

        protected void OnEnterLeaveModel(bool doEnter)
        {
            DBug.Log(doEnter, "Quamelor.ArchDALMERA.Project.ModelGeometry::OnEnterLeaveModel", VerbosityLevel.MORE_INFORMATION);
            DeSpawn(doEnter);
        }

        public void DeSpawn(bool doSpawn)
        {
            // Returns when the spawned state already equals doSpawn, so repeated enter or leave
            // events change nothing.
            if (GetIsSpawned() == doSpawn) return;
            {
                if (doSpawn)
                {
                    DBug.Log("Spawn", "Quamelor.ArchDALMERA.Project.ModelGeometry::DeSpawn", VerbosityLevel.MORE_INFORMATION);
                    // Needs the bundle loaded, hence the BundleLoaded requirement; the geometry id
                    // comes from the model's connection.
                    SpawnedObject = ModelController.ProjectInstance.GetProjectController().Bundle.CreateMeshInstance(ModelController.GetProjectDatabase().MeshGeometry[ModelController.Connection.GeometryId]);
                    GameObjectHelper.SetLayerRecursively(SpawnedObject, 10);
                    // worldPositionStays false keeps the instance's local transform relative to
                    // the geometry space.
                    SpawnedObject.transform.SetParent(ModelController.Transformer.GeometrySpace.GetTransform(), false);
                }

                // On removal this runs while the object is still alive, before Destroy.
                ModelController.ProjectInstance.GetProjectController().ProjectPainter.AddRemoveMesh(doSpawn, SpawnedObject);

                if (!doSpawn)
                {
                    DBug.Log("Spawn", "Quamelor.ArchDALMERA.Project.ModelGeometry::Despawn", VerbosityLevel.MORE_INFORMATION);

                    Destroy(SpawnedObject);
                    SpawnedObject = null;
                }
            }
        }

        protected override void OnSetUp(BaseController controller)
        {
            base.OnSetUp(controller);
            ModelController.EnterLeaveNodeEvent += OnEnterLeaveModel;
        }
        protected override void OnBuild(BaseController controller) { }
        protected override void OnRemove() { }
        protected override void OnClear() 
        {
            DeSpawn(false); 
            SpawnedObject = null;
        }
        protected override void OnGatherData() { }
        public override IEnumerator OnApplyData()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.ModelGeometry::OnApplyData", VerbosityLevel.MORE_INFORMATION);
            // Loading clears first, so a model entered before this component loaded gets its geometry back.
            DeSpawn(ModelController.ProjectInstance.GetProjectController().ModelToggler.GetModelStates<ModelController>().GetId(ModelController.GetConnectionId()));
            yield break;
        }
        protected override void OnSaveData() { }
    }
}
