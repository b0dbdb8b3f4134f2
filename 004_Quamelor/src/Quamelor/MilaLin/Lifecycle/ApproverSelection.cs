/*
 * Collects which groups must approve a project update and returns the choice through a callback.
 * SelectProject clears earlier state and lets GroupSelection.GetSelection fill IsPublic,
 * PublicGroup and Groups from the project's groups. Open stores the callback and builds a panel
 * with an auto-release toggle and one toggle per group, plus a public toggle when the project is
 * public. Close turns the selected toggles into a list of group ids and passes it to the callback,
 * together with whether the selection was aborted and the auto-release setting. SelectProject has
 * to run before Open, because Open reads the groups it fills.
 */
using Quamelor.BaseDALMERA.Data;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Quamelor.ArchStructureDALMERA;
using Prirevo.ProjectUtil;
using Prirevo.GroupUtil;
using Quamelor.Packages.InterfaceDALMERA;

using Quamelor.BaseDALMERA.UI;

using Quamelor.BaseDALMERA.Development;

namespace Quamelor.MilaLin.Lifecycle {
    public class ApproverSelection : MonoBehaviour {
        private static ApproverSelection _inst;

        [Header("Connections | Interface")]
        private ListButton PublicGroupEntry = null;
        private ListButton AutoRelease = null;

        protected bool IsSetUp = false;
        protected bool IsAwoken = false;

        public delegate void SetApprovalOptions(bool selectionAborted, List<long> groups, bool autoRelease);

        protected ProjectMetadata ProjectData = null;
        protected long ProjectId = -1;

        private SetApprovalOptions Callback;

        private bool IsPublic;
        private GroupData PublicGroup;
        private IdDictionary<GroupId, ListButton> GroupEntries = new IdDictionary<GroupId, ListButton>();
        private IdDictionary<GroupId, GroupData> Groups = new IdDictionary<GroupId, GroupData>();

        public ApproverSelection() {

        }

        public static ApproverSelection Instance {
            get {
                if (!_inst) {
                    _inst = FindObjectOfType<ApproverSelection>();
                }

                if (!_inst) {
                    _inst = new GameObject((typeof(ApproverSelection)).ToString()).AddComponent<ApproverSelection>();
                }

                return _inst;
            }
        }

        public static bool GetHasInstance() {
            return _inst != null;
        }

        /// <summary>
        /// Approval is needed when the project is public or has at least one group; with neither,
        /// Open finishes at once.
        /// </summary>
        public bool GetApprovalIsRequired() {
            return IsPublic || Groups.Count > 0;
        }

        /// <summary>
        /// ClearInterface runs first so that GroupEntries is empty before BuildSharing adds this
        /// build's toggles.
        /// </summary>
        protected void RefreshInterface() {
            DBug.Log(string.Empty, "ApproverSelection::RefreshInterface", VerbosityLevel.CONFIRMATIONS);

            ClearInterface();

            PanelUserFeedback.Instance.ShowPanel("Bewilligung starten",string.Empty);

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("In der Liste "+PanelUserFeedback.Instance.GetAreaLocationDescription(ListPanelAreaType.NEW_ENTRIES)+" können Sie Einstellungen vornehmen, wer in Zukunft Zugang zum Projekt haben soll.\n\nKlicken Sie anschliessend auf ["+ListDialogNavigation.GetLabelConfirm()+"] um die Bewilligung zu starten.\n");

            // Starts selected, so auto-release is on unless the user turns it off.
            AutoRelease = PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddToggle("Update nach Bewilligung automatisch anwenden", true, string.Empty, "\uF00C");

            BuildSharing();

            PanelUserFeedback.Instance.EndList(DialogNavigationType.OK_ONLY, OnClickCancel, OnClickApply);
        }

        protected void BuildSharing() {
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.NEW_ENTRIES).AddTitle("Neue Freigaben");

            if (IsPublic) {
                PublicGroupEntry = PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.NEW_ENTRIES).AddToggle("Öffentlich", IsPublic, string.Empty, "\uF00C");
            }

            foreach(KeyValuePair<Id<GroupId>, GroupData> kvp in Groups) {
                // Each group toggle starts selected and is keyed by its group id, which Close
                // reads back.
                GroupEntries.Add(kvp.Key, PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.NEW_ENTRIES).AddToggle(kvp.Value.GetName(), true, string.Empty, "\uF00C"));
            }
        }

        public void OnClickCancel() {
            Close(false);
        }

        public void OnClickApply() {
            Close(true);
        }

        /// <summary>
        /// Builds the result list only when applying; a cancel passes an empty list with
        /// selectionAborted true. Example: a public project with the public toggle on and two
        /// groups, one of them deselected, gives the public group id and one group id. The
        /// auto-release toggle is read in both cases, and only the panel is cleared afterwards
        /// while project, groups and callback stay stored.
        /// </summary>
        private void Close(bool doApply) {
            List<long> groups = new List<long>();

            if (doApply) {
                DBug.Log("Apply", "ApproverSelection::Close", VerbosityLevel.CONFIRMATIONS);

                // The id added comes from the database, not from PublicGroup; PublicGroup only has
                // to be set.
                if (IsPublic && PublicGroupEntry.GetIsSelected() && PublicGroup != null) {
                    DBug.Log("Adding PublicGroup", "ApproverSelection::Close", VerbosityLevel.CONFIRMATIONS);

                    groups.Add(Prirevo.DataUtil.Database.GetDatabase().GetPublicGroupId());
                }

                foreach (KeyValuePair<Id<GroupId>, ListButton> kvp in GroupEntries) {
                    if (kvp.Value.GetIsSelected()) {
                        groups.Add(kvp.Key);
                    }
                }
            }

            Callback.Invoke(!doApply, groups, AutoRelease.GetIsSelected());

            ClearInterface();
        }

        private void Clear() {
            ProjectId = -1;
            ProjectData = null;

            IsPublic = false;
            PublicGroup = null;

            Groups = null;

            Callback = null;

            ClearInterface();
        }

        private void ClearInterface() {
            PanelUserFeedback.Instance.ClearPanel();

            PublicGroupEntry = null;
            GroupEntries.Clear();
        }

        /// <summary>
        /// When no approval is required, Close(true) runs right after the panel is built. The
        /// callback then gets aborted false, an empty list and the auto-release default of true.
        /// </summary>
        internal void Open(SetApprovalOptions callback) {
            DBug.Log(string.Empty, "ApproverSelection::Open", VerbosityLevel.CONFIRMATIONS);

            Callback = callback;

            RefreshInterface();

            if (!GetApprovalIsRequired()) {
                Close(true);
            }
        }

        /// <summary>
        /// Clear resets all state before the new project's selection is read back through the out
        /// parameters.
        /// </summary>
        public void SelectProject(ProjectMetadata projectData) {
            Clear();

            ProjectData = projectData;
            ProjectId = ProjectData.GetId();

            GroupSelection.GetSelection(ProjectData.GetGroups(), out IsPublic , out PublicGroup, out Groups);
        }

        public void Apply() {
            Close(true);
        }
    }
}
