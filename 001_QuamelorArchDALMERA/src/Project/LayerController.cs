/*
 * Controls one layer of a project. SetUpLayer stores the layer's connection, looks up its dataslot
 * in the project controller's data by the connection's dataslot id, links the parent model
 * controller if the connection names one, and then runs the base DefaultSetUp coroutine. The
 * controller adds a LayerTransformer and a LayerGeometry to the management object and registers
 * both as its components. It reports its connection id and dataslot id from the stored connection
 * and data.
 */
using System.Collections;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Project.Data;
using UnityEngine;
using System.Collections.Generic;
namespace Quamelor.ArchDALMERA.Project
{
    public class LayerController : BaseController
    {
        public delegate void SetLayerController(LayerController controller);

        // Transformer
        public LayerTransformer Transformer;
        public LayerGeometry LayerGeometry;

        public LayerConnection Connection;
        public LayerDataslot Data;
        public ModelController ParentModelController;

        // Structure
        protected override string ControlLayer
        {
            get { return "Layer"; }
        }

        // Set Up
        public IEnumerator SetUpLayer(ProjectInstance projectInstance, Transform scene, LayerConnection connection)
        {
            Connection = connection;
            // Connection must be assigned first, because the dataslot id used as the key is read
            // from it.
            Data = projectInstance.GetProjectController().Data.GetData().LayerDataslots[Connection.DataslotId];
            // Linking is done before DefaultSetUp, so ParentModelController is already resolved
            // when the base set-up runs.
            LinkToModel(projectInstance);
            yield return StartCoroutine(DefaultSetUp(projectInstance, scene));
        }

        private void LinkToModel(ProjectInstance projectInstance)
        {
            DBug.Log(string.Empty, classNameAndMethod: "Quamelor.ArchDALMERA.Project.LayerController::LinkToModel", VerbosityLevel.All);
            // An empty parent id means the layer stands alone, and ParentModelController is left
            // unassigned.
            if (Connection.ParentModel == Id<ConnectionId>.Empty)
            {
                DBug.Log("Layer not attached to any Model", classNameAndMethod: "Quamelor.ArchDALMERA.Project.LayerController::LinkToModel", VerbosityLevel.Debug);
                return;
            }
            // GetModelController logs a warning and returns null for an unknown id, so model
            // controllers must be spawned before layers for this link to resolve.
            ParentModelController = projectInstance.GetModelController(Connection.ParentModel);
        }

        // Setup Connections
        protected override void OnSpawnComponents(GameObject managementObject)
        {
            Transformer = managementObject.AddComponent<LayerTransformer>();
            LayerGeometry = managementObject.AddComponent<LayerGeometry>();
        }
        /// <summary>
        /// Registers the same two components that OnSpawnComponents created, in the same order.
        /// </summary>
        protected override void AddComponentLinks(ref List<BaseComponent> components)
        {
            components.Add(Transformer);
            components.Add(LayerGeometry);
        }
        /// <summary>
        /// A layer has nothing of its own to tear down, so the coroutine ends at once.
        /// </summary>
        protected override IEnumerator OnRemove()
        {
            yield break;
        }
        // Getter
        public override IControllerTransformer GetTransformer()
        {
            return Transformer;
        }
        public override Id<ConnectionId> GetConnectionId()
        {
            return Connection.Id;
        }
        public override Id<DataslotId> GetDataslotId()
        {
            return Data.Id;
        }
    }
}
