using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using Quamelor.BaseDALMERA.Development;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// Functions for spawning modules in the ProjectInstance
    /// </summary>
    public class ModuleSpawner
    {

        /// <summary>
        /// The spawner starts every coroutine on this instance, since it is not a MonoBehaviour
        /// itself.
        /// </summary>
        public ModuleSpawner(ProjectInstance instance)
        {
            // Stored for coroutines and for registering the controllers it spawns.
            Instance = instance;
        }

        /// <summary>
        /// ProjectInstance that created this instance
        /// </summary>
        public ProjectInstance Instance;



        #region Generic
        /// <summary>
        /// Spawn a module with Controller and Scene and initialize links
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="managementTransform"></param>
        /// <param name="sceneTransform"></param>
        /// <param name="moduleName"></param>
        /// <param name="newController"></param>
        /// <param name="newScene"></param>
        void SpawnModule<T>(Transform managementTransform, Transform sceneTransform, string moduleName, out T newController, out Transform newScene) where T : Component
        {
            // The controller and its scene get the same name, each in its own hierarchy.
            SpawnModule(managementTransform, moduleName, out newController);
            // The scene lives apart from the management object, which lets BaseController.Remove
            // destroy it separately.
            SpawnScene(sceneTransform, moduleName, out newScene);
        }

        /// <summary>
        /// Spawn new management object and return ModuleController
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="managementTransform"></param>
        /// <param name="moduleName"></param>
        /// <param name="newController"></param>
        void SpawnModule<T>(Transform managementTransform, string moduleName, out T newController) where T : Component
        {
            // Created at the scene root and then reparented under managementTransform.
            GameObject controllerObject = new GameObject(moduleName);
            // SetParent keeps the world pose here; the new object carries no transform meaning of
            // its own.
            controllerObject.transform.SetParent(managementTransform);
            // The controller is added as a component of its own new GameObject, which becomes its
            // ManagementObject.
            newController = controllerObject.AddComponent<T>();
        }

        /// <summary>
        /// Spawn and return new scene transform
        /// </summary>
        /// <param name="parentTransform"></param>
        /// <param name="moduleName"></param>
        /// <param name="newScene"></param>
        public static void SpawnScene(Transform parentTransform, string moduleName, out Transform newScene)
        {
            // Static so it can be used without a spawner instance.
            GameObject sceneObject = new GameObject(moduleName);
            newScene = sceneObject.transform;
            // World position is kept; since the object is new it starts at the world origin.
            newScene.SetParent(parentTransform);
        }
        #endregion //Generic



        #region Specifics
        /// <summary>
        /// Spawn the ProjectController
        /// </summary>
        /// <param name="managementTransform"></param>
        /// <param name="sceneTransform"></param>
        public IEnumerator SpawnProject(Transform managementTransform, Transform sceneTransform)
        {
            //dynamically spawn modules
            string moduleName = "Project";
            // Module name "Project" is used for both the management and the scene object.
            SpawnModule(managementTransform, sceneTransform, moduleName, out ProjectController projectController, out Transform projectScene);
            // The controller is registered before setup so components can reach it through
            // ProjectInstance during SetUpProject.
            Instance.SetProjectController(projectController);
            // Waits until the project has finished setting up.
            yield return Instance.StartCoroutine(
            projectController.SetUpProject(Instance, projectScene.transform));
        }
        /// <summary>
        /// Despawn the ProjectController
        /// </summary>
        public IEnumerator DespawnProject()
        {
            // Remove destroys both the controller and its scene object.
            yield return Instance.StartCoroutine(
            Instance.GetProjectController().Remove());
        }
        #endregion //Specifics


        #region Nodes
        /// <summary>
        /// Spawn a ModelController for each ModelConnection in the database
        /// </summary>
        /// <param name="managementTransform"></param>
        /// <param name="sceneTransform"></param>
        public IEnumerator SpawnModels(Transform managementTransform, Transform sceneTransform)
        {
            // One model controller is spawned per ModelConnection key, e.g. key 7 gives the object
            // name "Model_7".
            DBug.Log("", "Quamelor.ArchDALMERA.Project.ModuleSpawner::SpawnModels", VerbosityLevel.Verbose, false);
            //For each ModelConnections
            foreach (var modelConnectionPair in Instance.GetProjectController().GetProjectDatabase().ModelConnections)
            {
                // Logs the connection key being spawned.
                DBug.Log(modelConnectionPair.Key.ToString(), "Quamelor.ArchDALMERA.Project.ModuleSpawner::SpawnModels", VerbosityLevel.Verbose, false);
                // Names follow "Model_" plus the connection key; keys are unique in the
                // dictionary, so names are too.
                string moduleName = "Model_" + modelConnectionPair.Key;
                //dynamically spawn modules
                SpawnModule(managementTransform, sceneTransform, moduleName, out ModelController modelController, out Transform modelScene);
                // Registered before setup, so lookups by key succeed while the model is still
                // setting up.
                Instance.AddModelController(modelConnectionPair.Key, modelController);
                // Models are set up one after another, each finishing before the next is spawned.
                yield return Instance.StartCoroutine(
                modelController.SetUpModel(Instance, modelScene.transform, modelConnectionPair.Value));
            }
            // ModelsSetUp is raised only after every model is set up, which releases components
            // that require it, such as LayerTransformer.
            yield return Instance.StartCoroutine(
            Instance.ComponentStateMachine.SetState(ProjectStates.ModelsSetUp));
        }

        /// <summary>
        /// Shut down all the ModelNodeControllers
        /// </summary>
        public IEnumerator DespawnModels()
        {
            // The state is cleared first so dependent components unload while the models still
            // exist.
            yield return Instance.StartCoroutine(
            Instance.ComponentStateMachine.SetState(ProjectStates.ModelsSetUp, false));

            // Values is indexed below, so this collection must support Count and an indexer.
            var Controllers = Instance.GetModelControllers().Values;

            // Models are removed in reverse order of their position.
            for (int i = Controllers.Count - 1; i >= 0; i--)
            {
                // Null entries are skipped, so a model whose object is already gone is not removed
                // twice.
                if (Controllers[i] != null)
                {
                    // Each model finishes its removal before the next one starts.
                    yield return Instance.StartCoroutine(
                    Controllers[i].Remove());
                }
            }
            // The registry is emptied only after every removal has finished.
            Instance.ClearModelControllers();
        }
        #endregion //Nodes



        #region Volumes
        /// <summary>
        /// Spawn a LayerController for each LayerConnection in the database
        /// </summary>
        /// <param name="managementTransform"></param>
        /// <param name="sceneTransform"></param>
        /// <returns></returns>
        public IEnumerator SpawnLayers(Transform managementTransform, Transform sceneTransform)
        {
            // Same pattern as models: one controller per LayerConnection, named e.g. "Layer_3".
            foreach (var layerConnectionPair in Instance.GetProjectController().GetProjectDatabase().LayerConnections)
            {
                // The key makes the name unique among layers.
                string moduleName = "Layer_" + layerConnectionPair.Key;
                //dynamically spawn modules
                SpawnModule(managementTransform, sceneTransform, moduleName, out LayerController layerController, out Transform layerScene);
                // Registered before setup so the layer can be found while it is loading.
                Instance.AddLayerController(layerConnectionPair.Key, layerController);
                // Each layer finishes setup before the next one is spawned.
                yield return Instance.StartCoroutine(
                layerController.SetUpLayer(Instance, layerScene.transform, layerConnectionPair.Value));
            }
            // LayersSetUp is raised only after all layers exist, which is what LayerToggler waits
            // on before filling LayerStates.
            yield return Instance.StartCoroutine(
            Instance.ComponentStateMachine.SetState(ProjectStates.LayersSetUp));
        }

        /// <summary>
        /// Shut down all the LayerControllers
        /// </summary>
        public IEnumerator DespawnLayers()
        {
            // The state is dropped first so dependent components unload before their layers
            // disappear.
            yield return Instance.StartCoroutine(
            Instance.ComponentStateMachine.SetState(ProjectStates.LayersSetUp, false));
            // Layers are removed in dictionary order, with no null check.
            var controllers = Instance.GetLayerControllers();
            foreach (var controller in controllers)
            {
                // Each layer finishes its removal before the next one starts.
                yield return Instance.StartCoroutine(
                controller.Value.Remove());
            }
            // The registry is emptied after every removal has finished.
            Instance.ClearLayerControllers();
        }
        #endregion //Volumes Logic



        #region Panos
        /// <summary>
        /// Spawn the PanoControllers
        /// </summary>
        /// <param name="managementTransform"></param>
        /// <param name="sceneTransform"></param>
        /// <returns></returns>
        public IEnumerator SpawnPanos(Transform managementTransform, Transform sceneTransform)
        {
            // Finishes at once, spawning nothing.
            yield break;
        }

        /// <summary>
        /// Shut down all the PanoControllers
        /// </summary>
        public IEnumerator DespawnPanos()
        {
            // Finishes at once, despawning nothing.
            yield break;
        }
        #endregion //Pano Logic



        #region Images
        /// <summary>
        /// Spawn the ImageControllers
        /// </summary>
        /// <param name="managementTransform"></param>
        /// <param name="sceneTransform"></param>
        /// <returns></returns>
        public IEnumerator SpawnImages(Transform managementTransform, Transform sceneTransform)
        {
            // Finishes at once, spawning nothing.
            yield break;
        }

        /// <summary>
        /// Shut down all the ImageControllers
        /// </summary>
        public IEnumerator DespawnImages()
        {
            // Finishes at once, despawning nothing.
            yield break;
        }
        #endregion //Image Logic
    }
}
