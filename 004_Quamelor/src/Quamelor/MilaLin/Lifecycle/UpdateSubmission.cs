using System.Collections.Generic;
using UnityEngine;
using Prirevo.AccountUtil;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.MilaLin.Lifecycle
{
    public partial class UpdateSubmission : MonoBehaviour
    {
        public delegate void SetApprovalOptions(bool selectionAborted, List<long> groups, bool autoRelease);

        private static UpdateSubmission _inst;

        public static UpdateSubmission Instance
        {
            get
            {
                // Looks up a scene instance first and creates a new GameObject only when none
                // exists, so reading Instance never returns null.
                if (!_inst)
                {
                    _inst = FindObjectOfType<UpdateSubmission>();
                }

                if (!_inst)
                {
                    _inst = new GameObject(typeof(UpdateSubmission).ToString()).AddComponent<UpdateSubmission>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// Checks only the cached field, without searching the scene, so this stays false until
        /// Instance has been read.
        /// </summary>
        public static bool GetHasInstance()
        {
            return _inst != null;
        }

        public void OnConfirmSubmissionStart()
        {
            // Clears earlier feedback before a new submission step fills the panel.
            PanelUserFeedback.Instance.ClearPanel();

            if (ApproverSelection.Instance.GetApprovalIsRequired())
            {
                this.OpenApprovalNotice();
            }
            else
            {
                // This path also opens the approver selection, but without the approval notice
                // first.
                this.CompleteQuickSubmission();
            }
        }

        public void OnStartDefaultSubmission()
        {
            PanelUserFeedback.Instance.ClearPanel();
            this.CompleteDefaultSubmission();
        }

        public void OnStartCustomSubmission()
        {
            PanelUserFeedback.Instance.ClearPanel();
            this.ConfigureApproval();
        }

        private void OnApproversSelectionClosed(bool selectionAborted, List<long> groups, bool autoRelease)
        {
            DBug.Log("Aborted: " + selectionAborted, "LifecycleUpdate::OnApproversSelectionClosed", VerbosityLevel.DEBUG, false);

            if (!selectionAborted)
            {
                // Runs on this component, so Unity stops the submission if this object is disabled
                // or destroyed.
                StartCoroutine(ProjectLifecycle.Instance.SubmitUpdate(groups.ToArray(), autoRelease));
            }
        }

        protected void CompleteQuickSubmission()
        {
            DBug.Log(string.Empty, "LifecycleUpdate::CompleteQuickSubmission", VerbosityLevel.DEBUG, false);
            ApproverSelection.Instance.Open(new ApproverSelection.SetApprovalOptions(this.OnApproversSelectionClosed));
        }

        protected void CompleteDefaultSubmission()
        {
            ApproverSelection.Instance.Open(new ApproverSelection.SetApprovalOptions(this.OnApproversSelectionClosed));
            // Open comes first so the selection holds this callback when Apply runs.
            ApproverSelection.Instance.Apply();
        }

        protected void ConfigureApproval()
        {
            ApproverSelection.Instance.Open(new ApproverSelection.SetApprovalOptions(this.OnApproversSelectionClosed));
        }

        protected void AddAdminTools()
        {
            // Non-admins get no admin tools.
            if (!Account.GetLoggedInAccountDetails().GetIsAdmin(false))
            {
                return;
            }

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.CONTENT).AddTitle("Admin Tools");
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.CONTENT).AddButton("\uF2ED", "Update zurücksetzen", delegate()
            {
                StartCoroutine(ProjectLifecycle.Instance.ResetUpdate());
            }, null, 0f, 19f, false, UnityEngine.UI.Navigation.Mode.Automatic, null);
        }
    }
}
