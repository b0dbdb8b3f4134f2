/*
 * Represents one loaded project in the scene. It holds the project's metadata and local root path,
 * the model and layer controllers keyed by connection id, and two state machines. SetUp must run
 * first: it stores the data, creates the ProjectStateMachine and ComponentStateMachine, and builds
 * the Management and Scene child objects whose transforms the state machine hands to its module
 * spawner. Load passes a requested access level to the project state machine. OnFocus and
 * OnUnFocus set the editable flag that GetDoSaveChanges reports, and Remove can save before it
 * destroys the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Quamelor.ArchDALMERA.Resource;
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Delegates;


namespace Quamelor.ArchDALMERA.Project
{
    public class ProjectInstance : MonoBehaviour
    {
        [Header("Connections")]
        private GameObject Management;
        private GameObject Scene;
        private ProjectController ProjectController;
        /// <summary>
        /// The order of this dictionary decides which model ModelToggler enters as the start model.
        /// </summary>
        private IdOrderedDictionary<ConnectionId, ModelController> ModelControllers = new IdOrderedDictionary<ConnectionId, ModelController>();
        private IdOrderedDictionary<ConnectionId, LayerController> LayerControllers = new IdOrderedDictionary<ConnectionId, LayerController>();
        private ProjectStateMachine ProjectStateMachine;
        public ComponentStateMachine ComponentStateMachine;
        private ProjectInstanceMetadata ProjectData;
        private string PathLocalRoot;
        private bool IsEditable;

        // Getter
        public ProjectController GetProjectController()
        {
            return ProjectController;
        }
        public void SetProjectController(ProjectController controller)
        {
            ProjectController = controller;
        }
        // ModelController
        public IdOrderedDictionary<ConnectionId, ModelController> GetModelControllers()
        {
            // Returns the live dictionary, so callers that iterate it see later additions and
            // clears.
            return ModelControllers;
        }
        public ModelController GetModelController(Id<ConnectionId> id)
        {
            // For an unknown id this logs a warning, lists every existing key at secondary
            // verbosity and returns null.
            return GetController(ModelControllers, id);
        }
        public bool GetHasModelController(Id<ConnectionId> id)
        {
            return ModelControllers.ContainsKey(id);
        }
        public void ClearModelControllers()
        {
            ModelControllers.Clear();
        }
        public void AddModelController(Id<ConnectionId> connectionId, ModelController controller)
        {
            ModelControllers.Add(connectionId, controller);
        }
        // LayerController
        public IdOrderedDictionary<ConnectionId, LayerController> GetLayerControllers()
        {
            return LayerControllers;
        }
        public LayerController GetLayerController(Id<ConnectionId> id)
        {
            return GetController(LayerControllers, id);
        }
        public bool GetHasLayerController(Id<ConnectionId> id)
        {
            return LayerControllers.ContainsKey(id);
        }
        public void ClearLayerControllers()
        {
            LayerControllers.Clear();
        }
        public void AddLayerController(Id<ConnectionId> connectionId, LayerController controller)
        {
            LayerControllers.Add(connectionId, controller);
        }
        // Parenting
        public Transform GetParentTransform()
        {
            // This is the object the project hangs under, not one of the children created in
            // Build.
            return transform.parent;
        }
        public Transform GetManagementTransform()
        {
            // Valid only after SetUp has run Build, because Management is unset before then.
            return Management.transform;
        }
        public Transform GetSceneTransform()
        {
            return Scene.transform;
        }
        //Data
        public ProjectInstanceMetadata GetProjectData()
        {
            return (ProjectData);
        }
        public string GetPathLocalRoot()
        {
            return (PathLocalRoot);
        }
        public string GetPathProject()
        {
            // The project path is derived from the metadata on each call, so it follows whatever
            // ProjectData SetUp stored.
            return (ProjectPath.GetProject(ProjectData));
        }

        public bool GetDoSaveChanges()
        {
            // True only while the project is focused with editable set, because OnUnFocus clears
            // it.
            return IsEditable;
        }

        // Setup
        public void SetUp(ProjectInstanceMetadata projectData, string pathLocalRoot)
        {
            ProjectData = projectData;
            PathLocalRoot = pathLocalRoot;
            // The state machines are created after the data is stored. The ProjectStateMachine
            // constructor in turn creates a ModuleSpawner for this instance.
            ProjectStateMachine = new ProjectStateMachine(this);
            ComponentStateMachine = new ComponentStateMachine(this);
            Build();
        }
        public IEnumerator Remove(bool save = false)
        {
            // Unity's null check is true once this component has been destroyed, so calling Remove
            // after destruction does nothing.
            if (this == null)
            {
                yield break;
            }
            DBug.Log(ProjectData.GetId().ToString(), classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectInstance::Remove", VerbosityLevel.Default);
            if (save)
            {
                yield return StartCoroutine(Save());
            }
            if (gameObject != null)
            {
                DBug.Log("Destroy GameObject", classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectInstance::Remove", VerbosityLevel.Default);
                // Unity carries out Destroy at the end of the frame and takes the Management and
                // Scene children with the GameObject.
                Destroy(gameObject);
            }
        }

        public void OnFocus(bool editable)
        {
            IsEditable = editable;
        }

        public void OnUnFocus()
        {
            IsEditable = false;
        }

        // Build
        private void Build()
        {
            Management = new GameObject("Management");
            Management.transform.SetParent(transform);

            Scene = new GameObject("Scene");
            Scene.transform.SetParent(transform);
        }

        public IEnumerator Load(ProjectDataAccessLevel state, bool reload = false)
        {
            // Waits while the project state machine steps up or down through the access levels to
            // the requested one.
            yield return StartCoroutine(ProjectStateMachine.Load(state, reload));
        }
        public IEnumerator Save()
        {
            yield break;
        }

        // Getter
        private T GetController<T>(IdOrderedDictionary<ConnectionId, T> dictionary, Id<ConnectionId> id) where T : BaseController
        {
            // The key is checked first, so an unknown id logs diagnostics and returns null instead
            // of reaching GetId.
            if (!dictionary.ContainsKey(id))
            {
                DBug.Log("Controller doesn't exist: " + id.ToString(), classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectInstance::GetController", VerbosityLevel.Warning);
                DBug.Log("These Controllers exist: ...", classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectInstance::GetController", VerbosityLevel.Secondary);
                foreach (KeyValuePair<Id<ConnectionId>, T> entry in dictionary)
                {
                    DBug.Log(entry.Key.ToString(), classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectInstance::GetController", VerbosityLevel.Secondary);
                }
                return null;
            }
            return dictionary.GetId(id);
        }
    }
}
