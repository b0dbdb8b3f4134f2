/*
 * Builds the reminder tabs and feedback screens for the viewed project. On entering a project a
 * lifecycle reminder state is derived from the project's version type and lifecycle status, some
 * states also opening a feedback screen, and a coroutine asks the manufacturing service whether a
 * manufacturing task is ongoing. RefreshUi clears the reminder group and adds one tab for the
 * lifecycle state, none for Off, plus a manufacturing tab when a task was found. It runs right
 * after entering a project and again once the manufacturing check has returned. Entering the world
 * resets the lifecycle state to Off and rebuilds the tabs.
 */
using Quamelor.MilaLin.Lifecycle;
using Quamelor.MilaLin.UI.Edit;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.UI;
using Quamelor.ArchDALMERA.Project;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Prirevo.ProjectUtil;
using System;
using System.Collections;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;


namespace Quamelor.MilaLin.UI
{
    public partial class ViewerReminders : MonoBehaviour
    {
        //////////////////////////////////////

        // PROPERTIES

        protected bool IsSetUp;
        /// <summary>
        /// Read by BuildLifecycleReminderTab to pick the lifecycle tab.
        /// </summary>
        protected LifecycleReminderState LifecycleState;
        /// <summary>
        /// Set by the manufacturing check callback and read by BuildManufacturingTab.
        /// </summary>
        protected bool FoundOngoingManufacturingTask;

        private static ViewerReminders _inst;
        public static ViewerReminders Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<ViewerReminders>(); }
                if (!_inst) { _inst = new GameObject(typeof(ViewerReminders).ToString()).AddComponent<ViewerReminders>(); }
                return _inst;
            }
        }

        public static bool GetHasInstance() => _inst != null;

        /// <summary>
        /// Each value except Off maps to one reminder tab in BuildLifecycleReminderTab.
        /// </summary>
        protected enum LifecycleReminderState
        {
            Off,
            Editing,
            PleaseApplyUpdate,
            PleaseWait,
            Approved
        };


        //////////////////////////////////////
        // GENERAL METHODS

        public virtual void SetUp()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.ViewerReminders::SetUp", VerbosityLevel.Information);

            IsSetUp = true;

            // Node Type events
            ViewerNodeMovement.Instance.OnEnterWorldDelegate += OnEnterWorld;
            // Each call adds the handlers again, so SetUp should run once or every node event
            // would be handled twice.
            ViewerNodeMovement.Instance.OnEnterProjectDelegate += OnEnterProject;
        }

        protected IEnumerator RefreshManufacturingTaskState(ProjectInstance projectInstance)
        {
            // The callback stores the check result before RefreshUi rebuilds the tabs below.
            yield return ManufacturingService.Instance.RunCheckManufacturingTaskExists(
                projectInstance.GetProjectData(), 
                value => { FoundOngoingManufacturingTask = value; });  

            // Second rebuild for this project, now with the result of the manufacturing check.
            RefreshUi();
        }

        protected void RefreshLifecycleState(ProjectInstance projectInstance)
        {
            ProjectVersionType version = projectInstance.GetProjectData().Version;
            ProjectLifecycleStatus lifecycleStatus = projectInstance.GetProjectData().GetLifecycleStatus();

            // Direct
            switch (version)
            {
                // An update version yields Editing while edit mode is on and PleaseApplyUpdate
                // otherwise, each with its own feedback screen.
                case ProjectVersionType.Update:
                    // Editing right now
                    if (EditMode.Instance.GetIsEnabled())
                    {
                        LifecycleState = LifecycleReminderState.Editing;
                        ShowScreen_EditorMode();
                    }

                    // Probably wants to edit
                    else
                    {
                        LifecycleState = LifecycleReminderState.PleaseApplyUpdate;
                        ShowScreen_Lifecycle_CheckUpdate(projectInstance);
                    }
                    
                    break;

                // For an approval version, APPROVAL gives PleaseWait or Off depending on
                // MilaLinTools, while the approval screen is shown in both cases; APPROVED gives
                // Approved without a screen.
                case ProjectVersionType.Approval:
                    // Case: Ready for approval
                    // Case: Ready for first order
                    // Case: Ready for reorder
                    if (lifecycleStatus == ProjectLifecycleStatus.APPROVAL)
                    {
                        // Let user decide
                        LifecycleState = MilaLinTools.GetLifecycleIsDisplayable()
                            ? LifecycleReminderState.PleaseWait : LifecycleReminderState.Off;
                        
                        ShowScreen_Lifecycle_Approval(projectInstance);
                    }

                    // Case: Ready for manufacturing
                    else if (lifecycleStatus == ProjectLifecycleStatus.APPROVED)
                    {
                        LifecycleState = LifecycleReminderState.Approved;
                    }
                    
                    break;

                case ProjectVersionType.None:
                default:
                    // Off adds no lifecycle tab in BuildLifecycleReminderTab.
                    LifecycleState = LifecycleReminderState.Off;
                    break;
            }

            DBug.Log(LifecycleState.ToString(), "Quamelor.MilaLin.UI.ViewerReminders::OnEnterProject", VerbosityLevel.Information);
        }

        protected void RefreshUi()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.ViewerReminders::RefreshGroup", VerbosityLevel.Information);

            // ReminderGroup
            ReminderGroup.Instance.ClearLayer();
            BuildLifecycleReminderTab();
            BuildManufacturingTab();
        }

        protected void BuildLifecycleReminderTab()
        {
            // ClickButton
            switch (LifecycleState)
            {
                // Editing reopens the edit-mode screen on click; the other states open the
                // lifecycle dialog for the current status.
                case LifecycleReminderState.Editing:
                    ReminderGroup.Instance.AddTab("\uF044", OnClickEditTab);
                    break;

                case LifecycleReminderState.PleaseApplyUpdate:
                    ReminderGroup.Instance.AddTab("\uF46C", OnClickLifecycleTab);
                    break;

                case LifecycleReminderState.PleaseWait:
                    // PleaseWait is drawn with the Success display state and Approved with
                    // Warning; the other tabs use the default.
                    ReminderGroup.Instance.AddTab("\uF252", OnClickLifecycleTab, ReminderTab.DisplayStates.Success);
                    break;

                case LifecycleReminderState.Approved:
                    ReminderGroup.Instance.AddTab("\uF00C", OnClickLifecycleTab, ReminderTab.DisplayStates.Warning);
                    break;

                case LifecycleReminderState.Off:
                default:
                    break;
            }
        }

        protected void BuildManufacturingTab()
        {
            // Skip
            if (FoundOngoingManufacturingTask == false) { return; }

            ReminderGroup.Instance.AddTab("\uF82C", 
                OnClickManufacturingTab);
        }


        //////////////////////////////////////

        // RESPONSIVE

        protected void OnEnterWorld()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.ViewerReminders::OnEnterWorld", VerbosityLevel.Information);

            // Refresh
            LifecycleState = LifecycleReminderState.Off;
            // Only the lifecycle state is reset here; the rebuild then adds no lifecycle tab.
            RefreshUi();
        }

        protected void OnEnterProject(ProjectInstance projectInstance)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.ViewerReminders::OnEnterProject", VerbosityLevel.Information);

            // The state is derived before the first RefreshUi so the lifecycle tab appears at
            // once; the coroutine rebuilds the tabs again after its check.
            RefreshLifecycleState(projectInstance);
            StartCoroutine(RefreshManufacturingTaskState(projectInstance));
            RefreshUi();
        }


        //////////////////////////////////////

        // CLICK EVENT

        protected void OnClickEditTab(Id<ButtonId> buttonId)
        {
            // Clicking the edit tab reopens the same screen that entering a project in edit mode
            // shows.
            ShowScreen_EditorMode();
        }

        protected void OnClickLifecycleTab(Id<ButtonId> buttonId)
        {
            ProjectLifecycle.Instance.OpenByCurrentStatus();
        }

        protected void OnClickManufacturingTab(Id<ButtonId> buttonId)
        {
            ManufacturingService_UI.Instance.ShowScreen_TaskOngoing();
        }


        //////////////////////////////////////

        // SCREENS

        /// <summary>
        /// The project is open in edit mode: what that means, and the way out of it.
        /// </summary>
        protected void ShowScreen_EditorMode()
        {
            // The panel is cleared first so text and buttons from an earlier screen are not kept.
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Bearbeitungs-Modus", "\uF044");
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Body_Default).AddText("Sie bearbeiten die Update-Version dieses Projektes. Andere sehen die Änderungen erst, wenn das Update freigegeben ist.\n");
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Body_Default).AddButton("\uF52B", "Bearbeitung abschliessen", delegate
            {
                PanelUserFeedback.Instance.ClosePanel();
                // The coroutine is started on EditMode, so it runs on that component rather than
                // on this one.
                EditMode.Instance.StartCoroutine(EditMode.Instance.CloseEditMode());
            });
            // The close navigation gets ClosePanel as its callback.
            PanelUserFeedback.Instance.EndList(DialogNavigationType.CLOSE, PanelUserFeedback.Instance.ClosePanel);
        }

        /// <summary>
        /// The update version of the project is open: it can be submitted once it is ready.
        /// </summary>
        protected void ShowScreen_Lifecycle_CheckUpdate(ProjectInstance projectInstance)
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Update prüfen", "\uF46C");
            // The project's name is put in quotes inside the message text.
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Body_Default).AddText("Sie sehen das Update des Projektes \"" + projectInstance.GetProjectData().GetName() + "\". Prüfen Sie es und reichen Sie es ein, sobald es fertig ist.\n");
            // The NextClose navigation is given ClosePanel, ProjectLifecycle.OpenByCurrentStatus
            // and ClosePanel again, so the lifecycle dialog can be reached from this screen.
            PanelUserFeedback.Instance.EndList(DialogNavigationType.NextClose, PanelUserFeedback.Instance.ClosePanel, ProjectLifecycle.Instance.OpenByCurrentStatus, PanelUserFeedback.Instance.ClosePanel);
        }

        /// <summary>
        /// The update waits for approval: the state of the approval can be followed.
        /// </summary>
        protected void ShowScreen_Lifecycle_Approval(ProjectInstance projectInstance)
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Bewilligung läuft", "\uF252");
            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Body_Default).AddText("Das Update des Projektes \"" + projectInstance.GetProjectData().GetName() + "\" wartet auf die Bewilligung.\n");
            // Same navigation as the update check screen, leading to the lifecycle dialog for the
            // current status.
            PanelUserFeedback.Instance.EndList(DialogNavigationType.NextClose, PanelUserFeedback.Instance.ClosePanel, ProjectLifecycle.Instance.OpenByCurrentStatus, PanelUserFeedback.Instance.ClosePanel);
        }
    }
}
