/*
 * Tracks which node type the viewer is in (None, World, EmptyProject or Model) and raises events
 * on each move. SetUp subscribes once to project focus changes and enters the World. Focusing a
 * project runs EnterProject, which clears world content, listens to that project's ModelToggler,
 * loads the project behind a loading screen and re-enters its models. The toggler's enter
 * callbacks then pick the EmptyProject or Model node, and unfocusing returns to the World. UI
 * nodes listen to the type-change event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;

using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.MilaLin.World;

namespace Quamelor.MilaLin.UI {
    public class ViewerNodeMovement : MonoBehaviour
    {
        /// <summary>
        /// ModelToggler of the most recently focused project, kept so its event can be unsubscribed
        /// when another project gets focus.
        /// </summary>
        protected ModelToggler          TrackedProjectNodeMovement;
        protected bool                  IsSetUp;
        /// <summary>
        /// Controller from the last enter callback; null when that callback passed none.
        /// </summary>
        protected ModelController       ActiveModel;

        /// <summary>
        /// Each event is null-checked before it is raised, so having no listeners is fine.
        /// </summary>
        public Raise OnEnterWorldDelegate;
        public SetUiNodeType OnEnterNodeDelegate;
        /// <summary>
        /// Raised only when the node type changes, whereas OnEnterNodeDelegate is raised on every
        /// entry.
        /// </summary>
        public SetUiNodeType OnEnterDifferentNodeTypeDelegate;
        public SetProjectInstance OnEnterProjectDelegate;
        public Raise OnEnterEmptyProjectDelegate;
        public SetModelController OnEnterModelNodeDelegate;

        private static ViewerNodeMovement _inst;
        public static ViewerNodeMovement Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<ViewerNodeMovement>();
                }
                if (!_inst)
                {
                    _inst = new GameObject(typeof(ViewerNodeMovement).ToString()).AddComponent<ViewerNodeMovement>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// None marks the state before the first World entry, which EnterWorld handles without
        /// waiting for a timed loading screen.
        /// </summary>
        protected UiNodeType ActiveNodeType = UiNodeType.None;

        public static bool GetHasInstance() 
            => !(!_inst);

        public UiNodeType GetActiveNodeType () 
            => ActiveNodeType;

        public ModelController GetActiveModel () 
            => ActiveModel;

        public void SetUp ()
        {
            // The guard keeps repeated calls from subscribing twice and from starting a second
            // World entry.
            if (IsSetUp)
            {
                return ;
            }

            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::SetUp", VerbosityLevel.SuperDebug);

            IsSetUp = true;

            ProjectFocus.Instance.OnFocusProjectDelegate   += OnFocusProject;
            ProjectFocus.Instance.OnUnfocusProjectDelegate += OnEnterWorld;

            StartCoroutine(EnterWorld());
        }

        protected void OnEnterModel (ModelController modelController, bool doEnter)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::OnEnterModel", VerbosityLevel.SuperDebug);

            // Leave callbacks are ignored, so the node type stays the same until the next enter.
            if (!doEnter)
            {
                return ;
            }

            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::OnEnterModel", VerbosityLevel.SuperDebug);
            ActiveModel = modelController;

            // Unity's null check, so a missing or destroyed controller leads to the EmptyProject
            // node.
            if (!modelController)
            {
                EnterEmptyProjectNode();
            }
            else
            {
                EnterModelNode(modelController);
            }
        }

        protected void OnEnterWorld ()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::OnEnterWorld", VerbosityLevel.SuperDebug);
            StartCoroutine(EnterWorld());
        }

        protected void OnFocusProject (ProjectInstance projectInstance)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::OnFocusProject", VerbosityLevel.SuperDebug);
            StartCoroutine(EnterProject(projectInstance));
        }

        protected void EnterNode (UiNodeType type, ModelController node)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::LoadViewer", VerbosityLevel.Debug);

            // Example: going from World to Model raises the type-change event and then the node
            // event, while going from Model to Model raises only the node event.
            if (ActiveNodeType != type)
            {
                DBug.Log("DifferentNodeType!", "Quamelor.MilaLin.Viewer.ViewerNodeMovement::LoadViewer", VerbosityLevel.SuperDebug);

                ActiveNodeType = type;

                if (OnEnterDifferentNodeTypeDelegate != null)
                {
                    DBug.Log("Trigger OnEnterDifferentNodeTypeDelegate", "Quamelor.MilaLin.Viewer.ViewerNodeMovement::LoadViewer", VerbosityLevel.SuperDebug);
                    OnEnterDifferentNodeTypeDelegate(ActiveNodeType);
                }
            }

            if (OnEnterNodeDelegate != null)
            {
                OnEnterNodeDelegate(ActiveNodeType);
            }
        }

        #region Project

        // World
        protected IEnumerator EnterWorld ()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::EnterWorld", VerbosityLevel.SuperDebug);

            // Unfocusing while already in the World returns here without raising
            // OnEnterWorldDelegate.
            if (ActiveNodeType == UiNodeType.World)
            {
                DBug.Log("Already in World", "Quamelor.MilaLin.Viewer.ViewerNodeMovement::EnterWorld", VerbosityLevel.SuperDebug); 
                yield break;
            }

            // Coming from a project, this waits for the timed loading screen; on the first entry
            // from None, loading starts without waiting.
            if (ActiveNodeType != UiNodeType.None) 
            {
                yield return StartCoroutine(BaseLoadingScreen.Instance.StartLoadingTimed("verlässt projekt", "ViewerNodeMovement::EnterWorld"));
            }
            else 
            {
                BaseLoadingScreen.Instance.StartLoading("verlässt projekt", "ViewerNodeMovement::EnterWorld");
            }
            
            // The node type switches while the loading screen is up, before world content is
            // applied and loading stops.
            EnterNode(UiNodeType.World, null);

            ApplyWorld(true);

            BaseLoadingScreen.Instance.StopLoading("ViewerNodeMovement::EnterWorld");

            if (OnEnterWorldDelegate != null)
            {
                OnEnterWorldDelegate();
            }
        }

        protected void ApplyWorld(bool doEnter)
        {
            PreviewGeometry.DeSpawnAll(doEnter);

            ProjectPin.ShowHideAll(doEnter);
        }

        // Project
        protected IEnumerator EnterProject(ProjectInstance projectInstance)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::EnterProject", VerbosityLevel.SuperDebug);

            // Unity bool check; detaches the previous project's toggler so its model callbacks no
            // longer move the node.
            if (TrackedProjectNodeMovement)
            {
                TrackedProjectNodeMovement.OnEnterLeaveModelDelegate -= OnEnterModel;
            }

            // Passes false to the preview geometry and project pin calls before the project loads.
            ApplyWorld(false);
            TrackedProjectNodeMovement = projectInstance.GetProjectController().ModelToggler;
            TrackedProjectNodeMovement.OnEnterLeaveModelDelegate += OnEnterModel;

            // Runs the project load and the timed loading screen side by side, and continues once
            // both have finished.
            ParallelCoroutine LoadCoroutine = new ParallelCoroutine(this);
            LoadCoroutine.StartCoroutine(projectInstance.Load(ProjectDataAccessLevel.Full, false/*isVersionSwitch*/));
            LoadCoroutine.StartCoroutine(BaseLoadingScreen.Instance.StartLoadingTimed("lädt projekt", "ViewerNodeMovement::EnterProject"));
            yield return LoadCoroutine.WaitForAllCoroutines();

            // EnterProject never changes the node type itself; that happens only when the toggler
            // raises its enter callback into OnEnterModel.
            yield return StartCoroutine(TrackedProjectNodeMovement.ReEnterModels());

            BaseLoadingScreen.Instance.StopLoading("ViewerNodeMovement::EnterProject");

            if (OnEnterProjectDelegate != null)
            {
                OnEnterProjectDelegate(projectInstance);
            }
        }

        protected void EnterEmptyProjectNode()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::EnterEmptyProjectNode", VerbosityLevel.SuperDebug);
            EnterNode(UiNodeType.EmptyProject, null);

            if (OnEnterEmptyProjectDelegate != null)
            {
                OnEnterEmptyProjectDelegate();
            }
        }

        protected void EnterModelNode(ModelController controller)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.Viewer.ViewerNodeMovement::EnterModelNode", VerbosityLevel.SuperDebug);
            EnterNode(UiNodeType.Model, controller);

            if (OnEnterModelNodeDelegate != null)
            {
                OnEnterModelNodeDelegate(controller);
            }
        }
        #endregion
    }
}
