using System.Collections;
using System.Collections.Generic;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// Holds the project-wide load states and re-runs every controller's state pass when one
    /// changes.
    /// </summary>
    public class ComponentStateMachine
    {
        /// <summary>
        /// Used to start coroutines and to reach every registered controller.
        /// </summary>
        private ProjectInstance Instance;

        /// <summary>
        /// Each ProjectStates value is a dependency that is either set or cleared.
        /// </summary>
        private DependencyStateMachine<ProjectStates> LoadStateMachine = new DependencyStateMachine<ProjectStates>();


        /// <summary>
        /// Nothing refreshes until SetState or ApplyStates is called.
        /// </summary>
        public ComponentStateMachine(ProjectInstance instance)
        {
            // Stored for coroutines and controller lookups.
            Instance = instance;
        }



        #region Direct Function Calls
        /// <summary>
        /// Sets the state and refreshes the loading sequence
        /// 
        /// returns position
        /// </summary>
        /// <returns></returns>
        public IEnumerator SetState(ProjectStates state, bool value = true)
        {
            // Logs every request, including ones that change nothing.
            DBug.Log(state + ": " + value, "Quamelor.ArchDALMERA.Project.ComponentStateMachine::SetState", VerbosityLevel.Major, false);
            // When SetDependency reports no change, the refresh is skipped, so setting the same
            // state twice triggers one pass only.
            if (!LoadStateMachine.SetDependency(state, value)) { yield break; }
            // Waits for the refresh to finish.
            yield return Instance.StartCoroutine(RefreshState());
        }
        /// <summary>
        /// Updates the loading state of components without further action
        /// 
        /// returns position
        /// </summary>
        public IEnumerator ApplyStates()
        {
            // Re-runs every state pass without changing any state.
            yield return Instance.StartCoroutine(RefreshState());
        }
        #endregion //Direct Function Calls



        #region State Refresh
        /// <summary>
        /// Updates the component's next steps
        /// 
        /// returns position
        /// </summary>
        private IEnumerator RefreshState()
        {
            // The project controller is awaited first, so its components finish before model and
            // layer components react.
            yield return Instance.StartCoroutine(
            Instance.GetProjectController().OnComponentStateUpdate());

            // Model and layer updates are only started, not awaited; they run on their own
            // controllers and may still be running when this returns.
            var ModelControllers = Instance.GetModelControllers();
            foreach (var controller in ModelControllers)
            {
                // Starts each model's state pass without waiting for it.
                Instance.StartCoroutine(controller.Value.OnComponentStateUpdate());
            }

            // Layers are updated after models.
            var LayerControllers = Instance.GetLayerControllers();
            foreach (var controller in LayerControllers)
            {
                // Starts each layer's state pass without waiting for it.
                Instance.StartCoroutine(controller.Value.OnComponentStateUpdate());
            }
        }
        #endregion //State Refresh



        #region Check Functions
        /// <summary>
        /// Checks if the requirements would allow a component to load
        /// </summary>
        /// <param name="requirements"></param>
        /// <returns></returns>
        public bool CheckStatesAllowLoading(ProjectStates[] requirements)
        {
            // Loading is allowed once any one of the listed states is set, not all of them.
            return LoadStateMachine.CheckAnyDependencyIsMet(requirements);
        }
        #endregion //Check Functions
    }
}
