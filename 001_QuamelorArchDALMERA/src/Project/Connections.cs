/*
 * Project component that does no loading of its own: once the DatabaseLoaded requirement is met,
 * applying its data only advances the shared state machine to ConnectionsLoaded and waits for that
 * transition as a nested coroutine. Every other lifecycle hook is empty.
 */
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using System.Collections;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class Connections : ProjectComponent
    {
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.DatabaseLoaded };
        protected override void OnSetUp(BaseController controller)
        {
            base.OnSetUp(controller);
        }
        protected override void OnBuild(BaseController controller) { }
        protected override void OnRemove() { }
        protected override void OnClear() { }
        protected override void OnGatherData() { }
        public override IEnumerator OnApplyData()
        {
            yield return StartCoroutine(ProjectController.ProjectInstance.ComponentStateMachine.SetState(ProjectStates.ConnectionsLoaded, true));
        }
        protected override void OnSaveData() { }
    }
}
