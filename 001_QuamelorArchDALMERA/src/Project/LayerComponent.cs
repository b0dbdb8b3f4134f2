/*
 * Base class for components attached to a layer. Set-up stores the owning controller as a
 * LayerController, and a refresh of the state requirements asks the project's component state
 * machine whether loading is allowed.
 */
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
namespace Quamelor.ArchDALMERA.Project
{
    public class LayerComponent : BaseComponent
    {
        [Header("Connections")]
        public LayerController LayerController;
        protected ProjectStates[] ProjectStateRequirements;

        protected override void OnSetUp(BaseController controller)
        {
            // This is a direct cast, so setting up the component with any controller that is not a
            // LayerController throws InvalidCastException.
            LayerController = (LayerController)controller;
        }
        /// <summary>
        /// Sealed, so derived layer components cannot change how permission to load is decided.
        /// </summary>
        sealed protected override void OnRefreshStateRequirements()
        {
            DBug.Log(string.Empty, classNameAndMethod: "Quamelor.ArchDALMERA.Project.LayerComponent::OnRefreshStateRequirements", VerbosityLevel.Default);
            StatesAllowLoading = LayerController.ProjectInstance.ComponentStateMachine.CheckStatesAllowLoading(PossibleRequirements);
        }
    }
}
