/*
 * Tracks which model controller is entered and switches between models as coroutines, telling
 * listeners through OnEnterLeaveModelDelegate. Entering a model first leaves every entered model
 * in reverse order, with each leave reported before that model's OnLeave runs. It then records the
 * new model, runs its OnEnter and reports the enter. When data is applied, the component enters
 * the first model controller of the project instance, and PossibleRequirements ties it to the
 * BundleLoaded state. GetModelStates reports, for each model of a given type, whether that model
 * is entered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchStructureDALMERA;

namespace Quamelor.ArchDALMERA.Project
{
    public class ModelToggler : ProjectComponent
    {
        public delegate void OnEnterLeaveModel(ModelController node, bool doEnter);
        public OnEnterLeaveModel OnEnterLeaveModelDelegate;
        /// <summary>
        /// EnterModel empties this list before each add, so it holds at most one entry, and that
        /// entry may be null.
        /// </summary>
        private List<ModelController> EnteredModels = new List<ModelController>();
        protected override ProjectStates[] PossibleRequirements
        {
            get { return new[] { ProjectStates.BundleLoaded }; }
        }
        // Get
        public ModelController GetStartModel()
        {
            // The start model is the first entry of the project's model dictionary, or null when
            // the project has no models.
            return (GetFirstModel());
        }
        // Actions
        private IEnumerator EnterStartModel()
        {
            DBug.Log(string.Empty, classNameAndMethod: "Quamelor.ArchDALMERA.Project.LocationModelMovement::OpenStartModel", VerbosityLevel.Info);
            yield return StartCoroutine(EnterModel(GetStartModel()));
        }

        private IEnumerator LeaveAllEnteredModels()
        {
            // The loop walks backwards so that RemoveAt never shifts an entry that has not been
            // visited yet.
            for (int i = EnteredModels.Count - 1; i >= 0; i--)
            {
                ModelController toLeave = EnteredModels[i];
                // The entry is removed before the delegate and OnLeave run, so a listener already
                // sees the model as left.
                EnteredModels.RemoveAt(i);
                if (OnEnterLeaveModelDelegate != null)
                {
                    OnEnterLeaveModelDelegate(toLeave, false);
                }
                // A null entry, left by entering a missing start model, is still reported to
                // listeners but has no OnLeave to run.
                if (toLeave != null)
                {
                    yield return StartCoroutine(toLeave.OnLeave());
                }
            }
            EnteredModels.Clear();
        }

        public IEnumerator EnterModel(ConfigurationLink link)
        {
            // Enters whichever controller the link resolved at its last Refresh, which may be
            // null.
            yield return StartCoroutine(EnterModel(link.ModelController));
        }
        public IEnumerator EnterModel(ModelController modelController)
        {
            // Entering the current model again does nothing: there is no leave, no enter and no
            // delegate call.
            if (EnteredModels.Contains(modelController))
            {
                DBug.Log("Already in Model", classNameAndMethod: "Quamelor.ArchDALMERA.Project.LocationModelMovement::EnterModel", VerbosityLevel.Info);
                yield break;
            }
            DBug.Log(string.Empty, classNameAndMethod: "Quamelor.ArchDALMERA.Project.LocationModelMovement::EnterModel", VerbosityLevel.All);
            yield return StartCoroutine(LeaveAllEnteredModels());

            // The model is recorded before OnEnter yields, so a second EnterModel for the same
            // model during the enter returns early.
            EnteredModels.Add(modelController);
            if (modelController != null)
            {
                yield return StartCoroutine(modelController.OnEnter());
            }
            // Listeners are told only after OnEnter has finished, and they are told even when the
            // model is null.
            if (OnEnterLeaveModelDelegate != null)
            {
                OnEnterLeaveModelDelegate(modelController, true);
            }
        }

        public IEnumerator ReEnterModels()
        {
            // Only repeats the enter notifications to listeners; OnEnter itself is not run again.
            if (OnEnterLeaveModelDelegate != null)
            {
                foreach (ModelController model in EnteredModels)
                {
                    OnEnterLeaveModelDelegate(model, true);
                }
            }
            yield break;
        }

        // (Un)assign
        private ModelController GetFirstModel()
        {
            // Returns on the first iteration, so the result is the first entry in the dictionary's
            // order.
            foreach (KeyValuePair<Id<ConnectionId>, ModelController> entry in ProjectController.ProjectInstance.GetModelControllers())
            {
                return (entry.Value);
            }
            return (null);
        }

        public IdDictionary<ConnectionId, bool> GetModelStates<T>() where T : ModelController
        {
            DBug.Log(string.Empty, classNameAndMethod: "Quamelor.ArchDALMERA.Project.LocationModelMovement::GetModelStates", VerbosityLevel.All);

            IdDictionary<ConnectionId, bool> models = new IdDictionary<ConnectionId, bool>();
            foreach (KeyValuePair<Id<ConnectionId>, ModelController> entry in ProjectController.ProjectInstance.GetModelControllers())
            {
                DBug.Log("Add Model: " + entry.Key, classNameAndMethod: "Quamelor.ArchDALMERA.Project.LocationModelMovement::GetModelStates", VerbosityLevel.All);
                // Models of other types are left out of the result entirely rather than reported
                // as false.
                if (entry.Value is T)
                {
                    bool entered = EnteredModels.Contains(entry.Value);
                    models.Add(entry.Key, entered);
                }
            }
            return (models);
        }

        // Super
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
            DBug.Log(string.Empty, classNameAndMethod: "Quamelor.ArchDALMERA.Project.LocationModelMovement::OnApplyData", VerbosityLevel.Default);
            // If the start model is already entered, EnterModel returns without effect.
            yield return StartCoroutine(EnterStartModel());
        }
        protected override void OnSaveData() { }
    }
}
