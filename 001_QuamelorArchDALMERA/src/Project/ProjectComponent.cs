/*
 * Base for components that belong to the project itself: OnSetUp stores the owning
 * ProjectController, and the sealed state refresh sets StatesAllowLoading by checking the
 * subclass's PossibleRequirements against the project's component state machine.
 */
using Quamelor.BaseDALMERA.Development;

using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// unique code block/group/unit, which has acces to instance and controller
    /// </summary>
    public class ProjectComponent : BaseComponent
    {
        [Header("Connections")]
        public ProjectController ProjectController;

        protected override void OnSetUp(BaseController controller)
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.ProjectComponent::OnSetUp", VerbosityLevel.MORE_INFORMATION);
            // The cast throws InvalidCastException when the controller is not a ProjectController.
            ProjectController = (ProjectController)controller;
        }
        protected sealed override void OnRefreshStateRequirements()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.ProjectComponent::OnRefreshStateRequirements", VerbosityLevel.MORE_INFORMATION);
            // Each check only logs at critical verbosity to name which link is missing; none of
            // them returns, so the final line still runs.
            if (ProjectController == null)
            {
                DBug.Log("ProjectController == null!", "Quamelor.ArchDALMERA.Project.ProjectComponent::OnRefreshStateRequirements", VerbosityLevel.CRITICAL_INFORMATION);
            }
            if (ProjectController.ProjectInstance == null)
            {
                DBug.Log("ProjectInstance == null!", "Quamelor.ArchDALMERA.Project.ProjectComponent::OnRefreshStateRequirements", VerbosityLevel.CRITICAL_INFORMATION);
            }
            if (ProjectController.ProjectInstance.ComponentStateMachine == null)
            {
                DBug.Log("ComponentStateMachine == null!", "Quamelor.ArchDALMERA.Project.ProjectComponent::OnRefreshStateRequirements", VerbosityLevel.CRITICAL_INFORMATION);
            }
            // Subclasses influence this only through PossibleRequirements, since the override is
            // sealed.
            StatesAllowLoading = ProjectController.ProjectInstance.ComponentStateMachine.CheckStatesAllowLoading(PossibleRequirements);
        }
    }
}
