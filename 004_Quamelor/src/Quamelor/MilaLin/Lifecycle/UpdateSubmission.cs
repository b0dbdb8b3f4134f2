/*
 * Runs the panel dialogs that submit a project update and start it on the server side through
 * ProjectLifecycle. StartSubmission first selects the project in ApproverSelection and shows a
 * confirmation panel. Confirming either shows the approval notice or opens the approver selection
 * straight away. Every path opens ApproverSelection with OnApproversSelectionClosed as its
 * callback, so the project has to be selected before any of them runs. The component is a lazily
 * found or created singleton.
 */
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

        /// <summary>
        /// Cached singleton, filled on first access to Instance.
        /// </summary>
        private static UpdateSubmission _inst;

        public static UpdateSubmission Instance
        {
            get
            {
                // Unity's bool conversion treats a destroyed component as false, so a destroyed
                // cached instance is looked up again instead of being returned.
                if (!_inst)
                {
                    _inst = FindObjectOfType<UpdateSubmission>();
                }

                if (!_inst)
                {
                    // Only reached when no UpdateSubmission exists in the scene; it adds one on a
                    // new GameObject named after the type's full name.
                    _inst = new GameObject(typeof(UpdateSubmission).ToString()).AddComponent<UpdateSubmission>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// Unlike Instance, this never finds or creates an instance; it only reports whether
        /// Instance has already cached one.
        /// </summary>
        public static bool GetHasInstance()
        {
            return _inst != null;
        }

        public void OnConfirmSubmissionStart()
        {
            PanelUserFeedback.Instance.ClearPanel();

            // The branch is decided by ApproverSelection, which has already been given the project
            // by StartSubmission.
            if (ApproverSelection.Instance.GetApprovalIsRequired())
            {
                this.OpenApprovalNotice();
            }
            else
            {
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

            // An aborted selection submits nothing; the groups list is only read when the
            // selection was not aborted.
            if (!selectionAborted)
            {
                // The coroutine runs on this component, so it ends if this GameObject is disabled
                // or destroyed.
                StartCoroutine(ProjectLifecycle.Instance.SubmitUpdate(groups.ToArray(), autoRelease));
            }
        }

        protected void CompleteQuickSubmission()
        {
            DBug.Log(string.Empty, "LifecycleUpdate::CompleteQuickSubmission", VerbosityLevel.DEBUG, false);
            // Opens the selection without calling Apply, so the callback only fires once the
            // selection is closed.
            ApproverSelection.Instance.Open(new ApproverSelection.SetApprovalOptions(this.OnApproversSelectionClosed));
        }

        protected void CompleteDefaultSubmission()
        {
            ApproverSelection.Instance.Open(new ApproverSelection.SetApprovalOptions(this.OnApproversSelectionClosed));
            // Apply is called right after Open, with no user input in between.
            ApproverSelection.Instance.Apply();
        }

        protected void ConfigureApproval()
        {
            ApproverSelection.Instance.Open(new ApproverSelection.SetApprovalOptions(this.OnApproversSelectionClosed));
        }

        protected void AddAdminTools()
        {
            // Non-admin accounts get no extra content in the panel.
            if (!Account.GetLoggedInAccountDetails().GetIsAdmin(false))
            {
                return;
            }

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.CONTENT).AddTitle("Admin Tools");
            // The reset coroutine is started on this component, like the submission in
            // OnApproversSelectionClosed.
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.CONTENT).AddButton("\uF2ED", "Update zurücksetzen", delegate()
            {
                StartCoroutine(ProjectLifecycle.Instance.ResetUpdate());
            }, null, 0f, 19f, false, UnityEngine.UI.Navigation.Mode.Automatic, null);
        }

        /// <summary>
        /// Opens the submission of the project's update: what it does, the admin tools, and the
        /// confirmation that starts it.
        /// </summary>
        public void StartSubmission(Prirevo.ProjectUtil.ProjectMetadata projectData)
        {
            DBug.Log(projectData.GetName(), "LifecycleUpdate::StartSubmission", VerbosityLevel.DEBUG, false);

            ApproverSelection.Instance.SelectProject(projectData);

            // Clearing before ShowPanel keeps content from an earlier dialog out of this one.
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Update einreichen", "\uF1D8");
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.CONTENT).AddText("Das Update des Projektes \"" + projectData.GetName() + "\" wird eingereicht. Sobald es freigegeben ist, sehen alle Betrachter die neue Version.\n");
            AddAdminTools();
            // The confirm step leads to OnConfirmSubmissionStart, and the other two handlers only
            // close the panel.
            PanelUserFeedback.Instance.EndList(DialogNavigationType.NextCancel, PanelUserFeedback.Instance.ClosePanel, OnConfirmSubmissionStart, PanelUserFeedback.Instance.ClosePanel);
        }

        /// <summary>
        /// The project needs the approval of its groups: the update is submitted to all of them,
        /// or the approvers are chosen first.
        /// </summary>
        protected void OpenApprovalNotice()
        {
            // Does not clear the panel itself; it relies on OnConfirmSubmissionStart clearing it
            // first.
            PanelUserFeedback.Instance.ShowPanel("Bewilligung nötig", "\uF0C0");
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.CONTENT).AddText("Dieses Projekt ist öffentlich oder mit Gruppen geteilt. Bevor das Update sichtbar wird, muss es bewilligt werden.\n");
            // Both buttons clear the panel again before opening the approver selection.
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.CONTENT).AddButton("\uF0C0", "allen Gruppen zur Bewilligung senden", OnStartDefaultSubmission);
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.CONTENT).AddButton("\uF013", "Bewilliger wählen", OnStartCustomSubmission);
            PanelUserFeedback.Instance.EndList(DialogNavigationType.CancelClose, PanelUserFeedback.Instance.ClosePanel);
        }
    }
}
