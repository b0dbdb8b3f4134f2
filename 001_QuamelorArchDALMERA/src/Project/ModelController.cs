/*
 * Controller for a single model instance inside a project. SetUpModel stores the model's
 * connection, looks up its dataslot in the project's data by the connection's DataslotId, and then
 * runs the default setup. OnSpawnComponents adds a ModelTransformer and a ModelGeometry to the
 * management object, and AddComponentLinks lists them for the base. OnEnter and OnLeave raise
 * EnterLeaveNodeEvent with true or false, which ModelGeometry answers by spawning or removing its
 * mesh.
 */
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;

using System.Collections;

using UnityEngine;

using Transform = UnityEngine.Transform;

namespace Quamelor.ArchDALMERA.Project
{
    public class ModelController : BaseController
    {
        override protected string ControlLayer => "Model";

        [Header("Connections")]
        public ModelTransformer Transformer;
        public ModelGeometry ModelGeometry;

        public ModelConnection Connection;
        public ModelDataslot Data;

        public SetBool EnterLeaveNodeEvent;
        

        public IEnumerator SetUpModel(ProjectInstance projectInstance, Transform scene, ModelConnection connection)
        {
            Connection = connection;
            // Connection and Data are set before DefaultSetUp, since GetConnectionId and
            // GetDataslotId read them.
            Data = projectInstance.GetProjectController().Data.GetData().ModelDataslots[Connection.DataslotId];
            yield return StartCoroutine(DefaultSetUp(projectInstance, scene));
        }

        public IEnumerator OnLeave()
        {
            DBug.Log(Components.Count, "Quamelor.ArchDALMERA.Project.ModelController::OnLeave", VerbosityLevel.IMPORTANT_INFORMATION);
            // The delegate is null while nobody has subscribed, hence the check.
            if (EnterLeaveNodeEvent != null) EnterLeaveNodeEvent(false);
            yield break;
        }
        public IEnumerator OnEnter()
        {
            DBug.Log(Components.Count, "Quamelor.ArchDALMERA.Project.ModelController::OnEnter", VerbosityLevel.IMPORTANT_INFORMATION);
            if (EnterLeaveNodeEvent != null) EnterLeaveNodeEvent(true);
            yield break;
        }

        protected override void OnSpawnComponents(GameObject managementObject)
        {
            Transformer = managementObject.AddComponent<ModelTransformer>();
            ModelGeometry = managementObject.AddComponent<ModelGeometry>();
        }
        protected override void AddComponentLinks(ref System.Collections.Generic.List<BaseComponent> components)
        {
            // Transformer goes first, then ModelGeometry; both must already exist from
            // OnSpawnComponents.
            components.Add(Transformer); components.Add(ModelGeometry);
        }
        protected override IEnumerator OnRemove()
        {
            yield break;
        }

        public override IControllerTransformer GetTransformer() { return Transformer; }
        public override Id<ConnectionId> GetConnectionId() { return Connection.Id; }
        public override Id<DataslotId> GetDataslotId() { return Data.Id; }
    }
}
