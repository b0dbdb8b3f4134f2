/*
 * Config tab that shows the project's lifecycle status and the next action for it. SpawnTab reads
 * the state from ProjectLifecycle and picks one of three screens, for UPDATE, APPROVAL and
 * APPROVED. Each screen adds a status heading, a disabled button used as a status label, a spacer
 * and an action button that opens the matching ProjectLifecycle window. Unknown and any other
 * state only log a warning, so the list gets no entries.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.MilaLin.Lifecycle;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using static UnityEngine.Mathf;

using static Quamelor.MilaLin.Lifecycle.ProjectLifecycle;
using UnityEngine.UI;

namespace Quamelor.MilaLin.UI
{
    public class LifecycleConfigTab : BaseConfigTab
    {
        private static LifecycleConfigTab _inst;

        public LifecycleConfigTab() { }
        public static LifecycleConfigTab Instance
        {
            // Lazy singleton: cached reference, else a scene search, else a new GameObject named
            // after the type.
            get { if (!_inst) _inst = FindObjectOfType<LifecycleConfigTab>(); if (!_inst) _inst = new UnityEngine.GameObject(typeof(LifecycleConfigTab).ToString()).AddComponent<LifecycleConfigTab>(); return _inst; }
        }
        public static bool GetHasInstance() { return _inst != null; }



        protected override void SpawnTab()
        {
            // The state is read once here and read again inside the warning message below.
            switch (ProjectLifecycle.Instance.GetLifecycleState())
            {
                case global::Quamelor.ArchStructureDALMERA.ProjectLifecycleStatus.UPDATE:
                    ShowScreen_Update();
                    break;
                case global::Quamelor.ArchStructureDALMERA.ProjectLifecycleStatus.APPROVAL:
                    ShowScreen_Approval();
                    break;
                case global::Quamelor.ArchStructureDALMERA.ProjectLifecycleStatus.APPROVED:
                    ShowScreen_Approved();
                    break;
                // Unknown shares the default branch: a warning is logged and no entries are
                // spawned for it.
                case global::Quamelor.ArchStructureDALMERA.ProjectLifecycleStatus.Unknown:
                default:
                    DBug.Log("Lifecycle status should not allow spawning this tab: " + ProjectLifecycle.Instance.GetLifecycleState(), "Quamelor.MilaLin.UI.LifecycleConfigTab::SpawnTab", VerbosityLevel.Warning);
                    break;
            }
        }



        /// <summary>
        /// Screen for a project that is being edited. It explains that other users only see this
        /// version once the update is finished, and offers to submit it.
        /// </summary>
        protected void ShowScreen_Update()
        {
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Status:\n");

            ListButton MoreInfoButton = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf044'.ToString(), "Ihr Projekt kann derzeit bearbeitet werden.");
            // Disabled so the button only displays its icon and message and cannot be clicked. The
            // same pattern is used in the other two screens.
            MoreInfoButton.GetButton().interactable = false;

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddSpacer();


            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Damit andere Nutzer diese Version des Projektes sehen können, müssen Sie das Update abschliessen.");

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddSpacer();

            // The handler is bound to ProjectLifecycle.Instance as resolved when the tab spawns.
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf00c'.ToString(), "Update abschliessen", ProjectLifecycle.Instance.OpenUpdateSubmission, null, 0f, 19f, true);
        }
        /// <summary>
        /// Screen while groups review the update. It has no explanatory text block, only the status
        /// label and a button that shows the review progress.
        /// </summary>
        protected void ShowScreen_Approval()
        {
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Status:\n");

            ListButton MoreInfoButton = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf044'.ToString(), "Ihr Update wird derzeit von den Gruppen geprüft, denen Sie Zugriff auf Ihr Projekt erteilt haben.");
            MoreInfoButton.GetButton().interactable = false;

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddSpacer();

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf06e'.ToString(), "Fortschritt anzeigen", ProjectLifecycle.Instance.OpenApprovalProgress, null, 0f, 19f, true);
        }
        /// <summary>
        /// Screen once all approvals have arrived. It offers to apply the update through
        /// ProjectLifecycle.
        /// </summary>
        protected void ShowScreen_Approved()
        {
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Status:\n");

            ListButton MoreInfoButton = ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf044'.ToString(), "Alle Bewilligungen sind eingetroffen. Das Update kann veröffentlicht werden.");
            MoreInfoButton.GetButton().interactable = false;

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddSpacer();

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf00c'.ToString(), "Update anwenden", ProjectLifecycle.Instance.OpenApprovalReady, null, 0f, 19f, true);
        }

    }

}
