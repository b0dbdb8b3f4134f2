/*
 * Shows the approval state of a project update in the shared feedback panel and lets the user
 * contact group leaders, force the update or abort the approval. ShowApprovalProgress is the entry
 * point: it checks that the project is in the approval stage, resets state, stores the project,
 * waits for RefreshApprovals to load the approval requests and then builds the panel with
 * RefreshApprovalProgressPanel. The panel builders and the click handlers share three pieces of
 * state: the loaded Approvals list, the ButtonGroups map from list buttons to groups, and the
 * contacted leader's mail in MailContactedGroup. The contact, force and abort sub-panels return by
 * rebuilding the progress panel from the Approvals already loaded, and closing calls Clear to drop
 * all of this state.
 */
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quamelor.ArchStructureDALMERA;
using System;
using Prirevo.ProjectUtil;
using Prirevo.GroupUtil;
using Quamelor.Packages.InterfaceDALMERA;

using Quamelor.BaseDALMERA.UI;


namespace Quamelor.MilaLin.Lifecycle {
    public class ApprovalProgress : MonoBehaviour {
        private static ApprovalProgress _inst;

        /// <summary>
        /// Set only by ShowApprovalProgress and reset by Clear. RefreshApprovals and the mail texts
        /// read it, so they need ShowApprovalProgress to have stored a project first.
        /// </summary>
        protected new ProjectMetadata CurrentProject = null;
        protected List<ApprovalShareRequestData> Approvals = new List<ApprovalShareRequestData>();

        /// <summary>
        /// Maps each group button built in RefreshApprovalProgressPanel to the group of its
        /// approval, so OnClickContact can find the group from the clicked button's id.
        /// </summary>
        protected IdDictionary<ButtonId, GroupData> ButtonGroups = new IdDictionary<ButtonId, GroupData>();

        /// <summary>
        /// Mail address of the leader whose group was last opened in OpenContactGroup;
        /// OnClickContact_Confirm uses it as the recipient.
        /// </summary>
        protected string MailContactedGroup = string.Empty;

        public ApprovalProgress() {

        }

        /// <summary>
        /// Returns the cached component, otherwise one found in the scene, otherwise a new
        /// GameObject named after the type with the component added. Unity's bool check treats a
        /// destroyed component as missing, so a lost instance is replaced.
        /// </summary>
        public static ApprovalProgress Instance {
            get {
                if (!_inst) {
                    _inst = GameObject.FindObjectOfType<ApprovalProgress>();
                }

                if (!_inst) {
                    _inst = new GameObject((typeof(ApprovalProgress)).ToString()).AddComponent<ApprovalProgress>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// Reports whether an instance has been cached, without finding or creating one as Instance
        /// does.
        /// </summary>
        public static bool GetHasInstance() {
            return _inst != null;
        }

        /// <summary>
        /// Loads the approval requests of CurrentProject behind the loading screen. The lifecycle
        /// coroutine hands its result to jda.SetData, and the data is read and turned into
        /// Approvals only after the yield has finished, replacing the previous list. If the
        /// callback never sets data, jda still holds the empty node it was created with.
        /// </summary>
        protected IEnumerator RefreshApprovals() {
            BaseLoadingScreen.Instance.StartLoading("lädt", "unknown");
            BaseLoadingScreen.Instance.AddPhase("bewilligungen");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF573");
            JSONDataAccessor jda = new JSONDataAccessor(JSONNode.Empty());

            yield return StartCoroutine(Prirevo.ProjectUtil.Lifecycle.GetApprovalRequestsForProject(CurrentProject.GetId(), jda.SetData));

            DBug.Log(jda.GetData().ToString(), "Quamelor.MilaLin.Lifecycle.ApprovalProgress::RefreshApprovals", VerbosityLevel.ABUNDANT);
            Approvals = JSONDataAccessor.JSONNodeToList<ApprovalShareRequestData>(jda.GetData());
            // Stops the loading under the same "unknown" key it was started with above.
            BaseLoadingScreen.Instance.StopLoading("unknown");
        }

        /// <summary>
        /// Rebuilds the progress panel from the current Approvals without fetching again, which is
        /// why the sub-panels can use it as their way back. The header depends on
        /// GetUpdateWasRejected, so a single rejection switches the whole panel to the rejection
        /// message.
        /// </summary>
        protected void RefreshApprovalProgressPanel() {
            PanelUserFeedback.Instance.ClearPanel();

            if (GetUpdateWasRejected()) {
                PanelUserFeedback.Instance.ShowPanel("Bewilligung verweigert", "\uF165");
                PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("Eine oder mehrere Gruppen haben Ihr Update abgelehnt.\n\n"+"Klicken Sie "+PanelUserFeedback.Instance.GetAreaLocationDescription(ListPanelAreaType.NEW_ENTRIES)+" auf die Gruppe, um Kontakt mit dem Leiter der Gruppe aufzunehmen.\n");
            }
            else {
                PanelUserFeedback.Instance.ShowPanel("Fortschritt Bewilligung", "\uF252");
                PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("Das Update wartet auf die Bewilligung aller beteiligten Gruppen.\n\nEs ist keine Aktion notwendig.\n");
            }

            // Each rebuild creates new buttons, so mappings from an earlier build are dropped
            // before the loop adds the new ones.
            ButtonGroups.Clear();

            for(int i = 0; i< Approvals.Count; ++i) {
                // Fallback icon for any status other than the three handled below.
                string icon = "\uF128";

                switch (Approvals[i].GetStatus()) {
                    case ShareRequestStatus.PENDING:
                        icon = "\uF252";
                        break;
                    case ShareRequestStatus.ACCEPTED:
                        icon = "\uF00C";
                        break;
                    case ShareRequestStatus.REJECTED:
                        icon = "\uF165";
                        break;
                }

                GroupData gd = Approvals[i].GetGroup();

                // No callbacks are passed here; the click is wired through OnClickDelegate on the
                // next line, so the handler receives the button's id.
                ListButton lb = PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.NEW_ENTRIES).AddButton(icon, gd.GetName(), (Raise)null, (ClickButton)null);
                lb.OnClickDelegate += OnClickContact;

                // This id links the button back to its group for OnClickContact.
                ButtonGroups.Add(lb.GetId(), gd);
            }

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddButton("\uF050", "Update erzwingen", OnClickForceUpdate);
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddButton("\uF2ED", "Bewilligung abbrechen", OnClickAbort);

            // Both navigation callbacks are OnClickClose, so whichever one the panel fires ends by
            // calling Clear.
            PanelUserFeedback.Instance.EndList(DialogNavigationType.CLOSE, OnClickClose, OnClickClose, null);
        }

        /// <summary>
        /// Ignores ids that are not in ButtonGroups; otherwise opens the contact panel for the
        /// mapped group.
        /// </summary>
        protected void OnClickContact(Id<ButtonId> buttonId) {
            if (!ButtonGroups.ContainsKey(buttonId)) return;

            OpenContactGroup(ButtonGroups.GetId(buttonId));
        }

        /// <summary>
        /// Opens a mail draft addressed to MailContactedGroup. The text depends on whether any
        /// approval was rejected, not on the contacted group's own status. So while one group has
        /// rejected the update, a group that is still pending also gets the rejection inquiry.
        /// </summary>
        protected void OnClickContact_Confirm() {
            if (GetUpdateWasRejected()) {
                Quamelor.BaseDALMERA.Mail.OpenMailEditor(

                    "Auskunft zur Ablehnung des Projektes \""+CurrentProject.GetName()+"\"",
                    "Guten Tag\n\n" +
                    "Ich habe gesehen, dass Sie die Änderungen an meinem Projekt \""+CurrentProject.GetName()+"\" abgelehnt haben.\n" +
                    "Könnten Sie mir Auskunft über allfällige Mängel oder Probleme mit dem Projekt geben?\n\n" +
                    "Besten Dank und einen schönen Tag,\n",
                    MailContactedGroup, string.Empty
                );
            } else {
                Quamelor.BaseDALMERA.Mail.OpenMailEditor(
                    "Aktualisierung des Projektes \""+CurrentProject.GetName()+"\"",
                    "Guten Tag\n\n" +
                    "Ich habe die Aktualisierung des Projektes \""+CurrentProject.GetName()+"\" in die Wege geleitet.\n" +
                    "Damit die Änderungen wirksam werden, bedürfen wir der Zustimmung Ihrer Gruppe.\n" +
                    "Wenn Sie die App öffnen, können Sie die neue Version begutachten und annehmen oder ablehnen.\n\n" +
                    "Bei Fragen zum Projekt dürfen Sie mich jederzeit gerne kontaktieren.\n" +
                    "Bei technischen Fragen zur App steht Ihnen die Firma Quamelor jederzeit zur Verfügung: support@helpdesk.example\n\n" +
                    "Besten Dank und einen schönen Tag,\n",
                    MailContactedGroup, string.Empty
                );
            }
        }

        /// <summary>
        /// Clears the panel and then all stored state, so the next ShowApprovalProgress starts
        /// fresh.
        /// </summary>
        protected void OnClickClose() {
            PanelUserFeedback.Instance.ClearPanel();
            Clear();
        }

        protected void OnClickForceUpdate() {
            OpenForceUpdate();
        }

        /// <summary>
        /// The panel is cleared before the force-update coroutine starts, and the coroutine runs on
        /// this component.
        /// </summary>
        protected void OnClickForceUpdate_Confirm() {
            PanelUserFeedback.Instance.ClearPanel();
            StartCoroutine(ProjectLifecycle.Instance.ForceUpdate());
        }


        protected void OnClickAbort() {
            OpenAbortApproval();
        }

        /// <summary>
        /// Works like the force-update confirmation, but starts the abort coroutine of
        /// ProjectLifecycle instead.
        /// </summary>
        protected void OnClickAbortApproval_Confirm() {
            PanelUserFeedback.Instance.ClearPanel();
            StartCoroutine(ProjectLifecycle.Instance.AbortApproval());
        }

        protected void Clear() {
            CurrentProject = null;
            Approvals.Clear();
            ButtonGroups.Clear();
            MailContactedGroup = string.Empty;
        }

        /// <summary>
        /// Stores the leader's mail first so the confirm handler can use it, then shows the
        /// leader's name and mail with a contact button. RefreshApprovalProgressPanel is passed as
        /// a callback so the list can be redrawn from the loaded Approvals.
        /// </summary>
        protected void OpenContactGroup(GroupData group) {
            MailContactedGroup = group.GetLeader().GetMail();

            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel(group.GetName(), string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("Leiter der Gruppe:\n"+"Name: "+group.GetLeader().GetName()+"\n"+"Mail: "+MailContactedGroup+"\n");

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddButton("\uF0E0", "Kontaktieren", OnClickContact_Confirm, (ClickButton)null);

            PanelUserFeedback.Instance.EndList(DialogNavigationType.BACK, OnClickClose, RefreshApprovalProgressPanel, null);
        }

        /// <summary>
        /// Besides OnClickClose, the panel is given the confirm handler and
        /// RefreshApprovalProgressPanel as the way back to the progress list; OpenAbortApproval
        /// below is built the same way.
        /// </summary>
        protected void OpenForceUpdate() {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Update erzwingen", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("Wenn Sie das Update erzwingen, wird Ihr Projekt aus allen Gruppen entfernt, welche Ihr Update abgelehnt haben.\n\n"+
                "Gruppen, welche das Update noch nicht bestätigt haben, verlieren vorübergehend Zugang zum Projekt. Sobald die Gruppe das Update bestätigt, kann sie wieder auf das Projekt zugreifen.\n");

            PanelUserFeedback.Instance.EndList(DialogNavigationType.CANCEL_DEFAULT_FORBIDDEN, OnClickClose, OnClickForceUpdate_Confirm, RefreshApprovalProgressPanel);
        }

        protected void OpenAbortApproval() {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Bewilligung abbrechen", string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("Möchten Sie die Bewilligung abbrechen?\n\nIhr Update bleibt dabei erhalten. Sie können anschliessend Änderungen am Update vornehmen oder die Bewilligung erneut starten.\n");

            PanelUserFeedback.Instance.EndList(DialogNavigationType.CANCEL_DEFAULT_FORBIDDEN, OnClickClose, OnClickAbortApproval_Confirm, RefreshApprovalProgressPanel);
        }

        /// <summary>
        /// A project whose lifecycle status is not APPROVAL is logged as an error and nothing
        /// changes. Otherwise the earlier state is cleared before the new project is stored, and
        /// the panel is built only once the approvals have loaded.
        /// </summary>
        internal IEnumerator ShowApprovalProgress(ProjectMetadata projectMetadata) {
            if (projectMetadata.GetLifecycleStatus() != ProjectLifecycleStatus.APPROVAL) {
                DBug.Log("Invalid LifecycleState!", "LifecycleUpdate::ShowApprovalProgress", VerbosityLevel.ERRORS);
                yield break;
            }

            Clear();

            CurrentProject = projectMetadata;

            yield return StartCoroutine(RefreshApprovals());

            RefreshApprovalProgressPanel();
        }

        /// <summary>
        /// True if at least one approval has status REJECTED; an empty list gives false. For
        /// statuses PENDING, REJECTED, ACCEPTED the second entry sets the flag, and the loop still
        /// checks all three before returning true.
        /// </summary>
        protected bool GetUpdateWasRejected() {
            bool wasRejected = false;

            foreach (ApprovalShareRequestData asrd in Approvals) {
                if(asrd.GetStatus() == ShareRequestStatus.REJECTED) {
                    wasRejected = true;
                }
            }

            return wasRejected;
        }
    }
}
