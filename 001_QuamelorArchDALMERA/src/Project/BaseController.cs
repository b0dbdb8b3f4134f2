using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data;
using Quamelor.ArchDALMERA.Project.Data;


namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// Base class for all main controllers
    /// </summary>
    public class BaseController : MonoBehaviour
    {
        #region Connections
        /// <summary>
        /// Reference to the ProjectInstance
        /// </summary>
        [Header("Connections")]
        public ProjectInstance ProjectInstance;
        #endregion //Connections



        #region Components
        /// <summary>
        /// Reference to the ManagementObject
        /// (GameObject on which these Scripts reside)
        /// </summary>
        protected GameObject ManagementObject;
        /// <summary>
        /// Reference to the Transform where all the Scene objects go
        /// This is going to be attached to the hierarchical structure
        /// </summary>
        protected Transform SceneTransform;

        /// <summary>
        /// All the components that this module needs
        /// </summary>
        protected List<BaseComponent> Components;
        #endregion //Components



        #region States
        /// <summary>
        /// Indicator that the controller has been set up
        /// </summary>
        private bool IsSetUp;
        /// <summary>
        /// Indicator that the preview has been loaded
        /// </summary>
        private bool LoadedPreview;
        /// <summary>
        /// Indicator that the full content has been loaded
        /// </summary>
        private bool LoadedFull;

        /// <summary>
        /// Name of the control layer this controller belongs to
        /// </summary>
        protected virtual string ControlLayer => "Base";
        #endregion //States



        #region Getters
        /// <summary>
        /// Getter of IsSetUp variable
        /// </summary>
        /// <returns></returns>
        public bool GetIsSetUp() { return IsSetUp; }
        /// <summary>
        /// Getter of LoadedPreview variable
        /// </summary>
        /// <returns></returns>
        public bool GetLoadedPreview() { return LoadedPreview; }
        /// <summary>
        /// Getter of LoadedFull variable
        /// </summary>
        /// <returns></returns>
        public bool GetLoadedFull() { return LoadedFull; }
        /// <summary>
        /// Getter of ManagementObject variable
        /// </summary>
        /// <returns></returns>
        public GameObject GetManagementObject() { return ManagementObject; }
        /// <summary>
        /// Getter of Scene variable
        /// </summary>
        /// <returns></returns>
        public Transform GetSceneTransform() { return SceneTransform; }
        #endregion //Getters


        #region Setup Procedure
        /// <summary>
        /// Default SetUp as IEnumerator (if available)
        /// </summary>
        /// <param name="projectInstance"></param>
        /// <param name="scene"></param>
        /// <returns></returns>
        protected IEnumerator DefaultSetUp(ProjectInstance projectInstance, Transform scene)
        {
            // Links come first because component setup reads ProjectInstance and ManagementObject
            // through this controller.
            SetUpLinks(projectInstance);
            // SceneTransform must be assigned before SetUpComponents, since components build their
            // scene children under it.
            SceneTransform = scene;
            yield return StartCoroutine(SetUpComponents());
            IsSetUp = true;
        }



        /// <summary>
        /// Set up data connections
        /// </summary>
        protected void SetUpLinks(ProjectInstance projectInstance)
        {
            // Stores the instance that owns this controller; GetProjectDatabase and the state
            // application both read it.
            this.ProjectInstance = projectInstance;
            // ManagementObject is always this controller's own GameObject, and components are
            // spawned onto it.
            ManagementObject = gameObject;
        }
        #endregion //Setup Procedure



        #region Components SetUp
        /// <summary>
        /// Set up the necessary infrastructure to attach to
        /// </summary>
        protected IEnumerator SetUpComponents()
        {
            //Set up the components
            SpawnComponents(ManagementObject);
            // The list is rebuilt before setup, so only components added by AddComponentLinks
            // receive SetUp.
            LinkComponents();
            // Every component is set up before any state is applied, so loading never starts on a
            // half-linked component.
            SetupComponents();

            // The first state pass runs as soon as setup ends, so a component whose requirements
            // already hold starts loading right away.
            yield return StartCoroutine(ApplyStates());
        }



        /// <summary>
        /// Instantiate all the components
        /// </summary>
        /// <param name="managementObject">GameObject container to spawn components on</param>
        void SpawnComponents(GameObject managementObject)
        {
            OnSpawnComponents(managementObject);
        }
        /// <summary>
        /// Link all the components
        /// </summary>
        void LinkComponents()
        {
            // A fresh list on every call; components linked in an earlier setup are dropped, not
            // merged.
            Components = new List<BaseComponent>();
            AddComponentLinks(ref Components);
        }



        /// <summary>
        /// Set up all the components
        /// </summary>
        void SetupComponents()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.BaseController.SetupComponents", VerbosityLevel.Verbose, false);
            foreach (BaseComponent component in Components)
            {
                DBug.Log("", "Quamelor.ArchDALMERA.Project.BaseController.SetupComponent", VerbosityLevel.Verbose, false);
                // Components are set up in the order AddComponentLinks added them.
                component.SetUp(this);
            }
        }
        #endregion //Components SetUp



        #region Removal
        /// <summary>
        /// Disengage from all connections and link references, remove scene and destroy itself
        /// </summary>
        public IEnumerator Remove()
        {
            //this is to debug an issue with two duplicate LayerTransformers trying to remove themselves
            if (this == null) { yield break; }

            // Subclass cleanup runs while the scene and management objects still exist, so it can
            // still reach them.
            yield return StartCoroutine(OnRemove());

            // The scene object lives in a separate hierarchy from the management object, so it has
            // to be destroyed on its own.
            if (SceneTransform != null) { Destroy(SceneTransform.gameObject); }
            // Destroy is deferred until the end of the frame, so this object can still be
            // referenced for the rest of the frame.
            if (gameObject != null)     { Destroy(gameObject); }
        }
        #endregion //Removal



        #region State Management

        /// <summary>
        /// Called by ComponentStateMachine whenever a project state changes, to re-check what each
        /// component may load.
        /// </summary>
        public IEnumerator OnComponentStateUpdate()
        {
            yield return StartCoroutine(ApplyStates());
        }



        /// <summary>
        /// Configure the next steps of every component after fully set up 
        /// </summary>
        void SetComponentStates()
        {
            // Each component re-evaluates its permission to load before any unload or load runs.
            foreach (BaseComponent component in Components)
            {
                component.RefreshAllowLoading();
            }
        }



        /// <summary>
        /// Define next steps of every component afterSetup
        /// </summary>
        IEnumerator ApplyStatesUnload()
        {
            foreach (BaseComponent component in Components)
            {
                // Components unload one after another, each finishing before the next; the save
                // flag is read from ProjectInstance on each call.
                yield return StartCoroutine(component.ApplyStatesUnload(ProjectInstance.GetDoSaveChanges()));
            }
        }
        /// <summary>
        /// Define next steps of every component afterSetup
        /// </summary>
        IEnumerator ApplyStatesLoad()
        {
            foreach (BaseComponent component in Components)
            {
                // Loads are likewise sequential, in the order of the component list.
                yield return StartCoroutine(component.ApplyStatesLoad());
            }
        }

        /// <summary>
        /// Apply new component states after setup
        /// </summary>
        protected IEnumerator ApplyStates()
        {
            // Permissions are refreshed first so unload and load both act on the same up-to-date
            // state.
            SetComponentStates();
            // All unloads finish before any load begins, so a component never loads while another
            // is still unloading.
            yield return StartCoroutine(ApplyStatesUnload());
            yield return StartCoroutine(ApplyStatesLoad());
        }
        #endregion //State Management



        #region Data I/O
        /// <summary>
        /// Save the component sdata to its controller
        /// Not to be confused with save data to disk!
        /// </summary>
        protected void SaveData()
        {
            // Copies component state into controller data only; nothing is written to disk here.
            foreach (BaseComponent component in Components)
            {
                component.SaveData();
            }
        }
        #endregion //Data I/O



        #region Hide/Show
        /// <summary>
        /// Order is mirrored: on show the object is activated before the hook runs, on hide the
        /// hook runs while the object is still active.
        /// </summary>
        public void ShowHide(bool doShow)
        {
            if (doShow == true)
            {
                // Activating first means OnShowHide sees an active hierarchy.
                SceneTransform.gameObject.SetActive(doShow);
                OnShowHide(doShow);
            }
            else
            {
                // The hook runs before deactivation so subclasses can still act on an active
                // scene.
                OnShowHide(doShow);
                SceneTransform.gameObject.SetActive(doShow);
            }
        }
        /// <summary>
        /// Called on both show and hide; the default does nothing.
        /// </summary>
        protected virtual void OnShowHide(bool doShow) { }
        #endregion //Hide/Show



        #region Virtual Functions
        /// <summary>
        /// What happens on SpawnComponents (if spawning needed)
        /// </summary>
        /// <param name="managementObject"></param>
        protected virtual void OnSpawnComponents(GameObject managementObject) { }
        /// <summary>
        /// Add all necessary module components
        /// </summary>
        protected virtual void AddComponentLinks(ref List<BaseComponent> components) { }

        /// <summary>
        /// What to do when removing the module
        /// </summary>
        protected virtual IEnumerator OnRemove() { yield break; }
        #endregion //Virtual Functions


        #region Misc Functions
        /// <summary>
        /// Returns a TransformationController that can return this controller's transform in the desired space
        /// </summary>
        /// <returns></returns>
        public virtual IControllerTransformer GetTransformer()
        {
            // Subclasses that expose a transform must override this; the base logs an error and
            // returns null.
            DBug.Log("This function needs to be overridden!", "Quamelor.ArchDALMERA.Project.BaseController::GetTransformer", VerbosityLevel.Error, false);
            return null;
        }
        /// <summary>
        /// Return this controller's Connection Id to search links in ProjectData
        /// </summary>
        /// <returns></returns>
        public virtual Id<ConnectionId> GetConnectionId()
        {
            DBug.Log("This function needs to be overridden!", "Quamelor.ArchDALMERA.Project.BaseController::GetConnectionId", VerbosityLevel.Error, false);
            // The base returns the empty id, so a controller that does not override this matches
            // no connection.
            return Id<ConnectionId>.Empty;
        }
        /// <summary>
        /// Return the Dataslot Id that this controller is using/assigned to
        /// </summary>
        /// <returns></returns>
        public virtual Id<DataslotId> GetDataslotId()
        {
            DBug.Log("This function needs to be overridden!", "Quamelor.ArchDALMERA.Project.BaseController::GetDataslotId", VerbosityLevel.Error, false);
            // The base returns the empty id after logging an error.
            return Id<DataslotId>.Empty;
        }
        /// <summary>
        /// Return the ProjectDatabase
        /// </summary>
        /// <returns></returns>
        public virtual ProjectDatabase GetProjectDatabase()
        {
            // Every controller reads from the single database held by the project controller, not
            // from data of its own.
            return ProjectInstance.GetProjectController().Data.GetData();
        }
        #endregion //Misc Functions
    }
}
