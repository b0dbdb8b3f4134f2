/*
 * Base for components owned by one model: OnSetUp stores the model controller, and the sealed
 * state refresh checks the subclass's PossibleRequirements against the shared project state
 * machine.
 */
using Quamelor.BaseDALMERA.Development;

using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// code block/group/unit which belongs to one model instance
    /// </summary>
    public class ModelComponent : BaseComponent
    {
        [Header("Connections")]
        public ModelController ModelController;

        protected bool NodeIsActive;
        protected bool NodeIsSpawned;

        protected override void OnSetUp(BaseController controller)
        {
            // The cast throws InvalidCastException if the controller is not a ModelController.
            ModelController = (ModelController)controller;
        }
        protected sealed override void OnRefreshStateRequirements()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.ModelComponent::OnRefreshStateRequirements", VerbosityLevel.MORE_INFORMATION);
            StatesAllowLoading = ModelController.ProjectInstance.ComponentStateMachine.CheckStatesAllowLoading(PossibleRequirements);
        }
    }
}
