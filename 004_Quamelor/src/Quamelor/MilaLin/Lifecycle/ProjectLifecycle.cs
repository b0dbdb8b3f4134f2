/*
 * Tracks the project currently focused in ProjectFocus and handles its UPDATE, APPROVAL and
 * APPROVED lifecycle states. Focus events load the project's metadata from the local cache and
 * re-sync it; unfocus clears the selection. Each transition coroutine first checks that a project
 * is selected and in the required state, then posts the project id to its endpoint. The success
 * callback starts Refresh, which re-syncs metadata under a loading screen and then fires
 * OnLifecycleChangeDelegate; applied updates also re-sync the project index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quamelor.MilaLin.Administration;
using Quamelor.MilaLin.UI;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Network;
using Quamelor.BaseDALMERA.UI;
using Prirevo.AccountUtil;
using Prirevo.ProjectUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.MilaLin.Lifecycle {

  public partial class ProjectLifecycle : MonoBehaviour {

    #region Variables

    /// <summary>
    /// Cached singleton, filled lazily by Instance.
    /// </summary>
    private static ProjectLifecycle _inst;

    [Header("Connections")]
    public GameObject                     Panel;
    public GameObject                     CloseButton;
    /// <summary>
    /// Null means no project is selected; the accessors that read it directly need a selection.
    /// </summary>
    protected     ProjectMetadata         ProjectData;
    /// <summary>
    /// Invoked at the end of every Refresh, after the new status has been read.
    /// </summary>
    public        Raise                   OnLifecycleChangeDelegate;

    #endregion Variables


    #region Accessors

    public static ProjectLifecycle Instance {
      get {
        // Unity's overloaded bool test treats a destroyed component as missing, so a destroyed
        // instance is looked up again or recreated.
        if (!_inst) {
          _inst = FindObjectOfType<ProjectLifecycle>();
        }

        if (!_inst) {
          // With none in the scene, a new GameObject named after the type gets the component, so
          // Instance never returns null.
          _inst = new GameObject(typeof (ProjectLifecycle).ToString()).AddComponent<ProjectLifecycle>();
        }

        return _inst;
      }
    }

    /// <summary>
    /// Unlike Instance, this never creates one.
    /// </summary>
    public static bool GetHasInstance() {
        return _inst != null;
    }

    public bool GetHasSelectedProject() {
        return ProjectData != null;
    }

    public ProjectLifecycleStatus GetLifecycleState() {
        // Throws NullReferenceException when no project is selected;
        // GetProjectMatchesLifecycleStatus is the null-checked alternative.
        return ProjectData.GetLifecycleStatus();
    }

    public Id<ProjectId> GetProjectId() {
        return ProjectData.GetId();
    }

    public string GetProjectName() {
      return ProjectData.GetName();
    }

    public ProjectMetadata GetProjectData() {
      return ProjectData;
    }


    #endregion Accessors


    #region Unity

    private void Awake() {
      // Subscribes to focus changes for the lifetime of this component; OnDestroy removes both
      // handlers.
      ProjectFocus.Instance.OnFocusProjectDelegate += OnFocusProject;
      ProjectFocus.Instance.OnUnfocusProjectDelegate += OnUnfocusProject;
    }

    private void OnDestroy() {
      // Checked first so that teardown only unsubscribes from an existing ProjectFocus rather than
      // going through Instance.
      if (ProjectFocus.GetHasInstance()) {
        ProjectFocus.Instance.OnFocusProjectDelegate -= OnFocusProject;
        ProjectFocus.Instance.OnUnfocusProjectDelegate -= OnUnfocusProject;
      }
    }

    #endregion Unity

    #region Methods


    private System.Collections.IEnumerator Refresh() {
      BaseLoadingScreen.Instance.StartLoading("aktualisiert", "ProjectLifecycle::Refresh");
      BaseLoadingScreen.Instance.AddPhase("projekt status");

      // The status phase is added only after the metadata sync finishes, so it shows the fresh
      // status.
      yield return StartCoroutine(RefreshMetaData());

      BaseLoadingScreen.Instance.AddPhase(ProjectData.GetLifecycleStatus().ToString());
      if( OnLifecycleChangeDelegate != null ) {
        OnLifecycleChangeDelegate();
      }

      // Stop uses the same tag as the StartLoading call above.
      BaseLoadingScreen.Instance.StopLoading("ProjectLifecycle::Refresh");
    }

    protected System.Collections.IEnumerator RefreshMetaData() {

      DBug.Log(string.Empty, "ProjectLifecycle::RefreshMetaData");
      // Syncs the cache for the current project id, then replaces ProjectData with the copy loaded
      // from the local cache. This needs a selected project, because the id is read from
      // ProjectData.
      yield return StartCoroutine( ProjectCache.Instance.SyncMetaData(GetProjectId(), true) );
      ProjectData = ProjectMetadata.LoadFromCache(GetProjectId(), LocalPathManager.GetLocalCache());
    }

    protected void OnReceivedProjectData(string projectData) {
      ProjectData = new ProjectMetadata (JSONNode.Parse(projectData));
    }

    protected void OnFocusProject(ProjectInstance instance) {
      // Selection must come first, because RefreshMetaData reads the project id from ProjectData.
      SelectProject(instance.GetProjectData().GetId());
      StartCoroutine(RefreshMetaData());
    }

    protected void OnUnfocusProject() {
      DeselectProject();
    }

    protected void Open() {
      // Without a selection the panel stays closed and nothing is refreshed.
      if( !GetHasSelectedProject() ) {
        return;
      }

      this.Panel      .SetActive(true);
      this.CloseButton.SetActive(true);

      StartCoroutine(this.Refresh());
    }

    protected void Close() {
      this.Panel.SetActive(false);
      this.CloseButton.SetActive(false);
    }

    /// <summary>
    /// Unknown skips the status check, so only a selected project is required.
    /// </summary>
    protected bool ValidateLifecycleChange(ProjectLifecycleStatus requiredStatus = ProjectLifecycleStatus.Unknown) {

      if (GetHasSelectedProject() == false) {
        DBug.Log("No Project selected!", "Quamelor.MilaLin.ProjectLifecycle::ValidateLifecycleChange", VerbosityLevel.ERROR);
        return false;
      }

      if( requiredStatus != ProjectLifecycleStatus.Unknown ) {
        if (GetLifecycleState() != requiredStatus) {
            DBug.Log("Currently not possible as the project is in the wrong LifecycleStatus", "Quamelor.MilaLin.ProjectLifecycle::ValidateLifecycleChange", VerbosityLevel.ERROR);
            return false;
        }
      }

      return true;
    }

    internal IEnumerator SubmitUpdate (long[] groups, bool autoRelease) {

      // Requires UPDATE status; a failed check logs an error and ends the coroutine without
      // sending a request.
      if (!ValidateLifecycleChange(ProjectLifecycleStatus.UPDATE)) {
        yield break;
      }

      // Group ids are joined with semicolons, so {3, 17} becomes "3;17"; an empty array gives an
      // empty string.
      var groupString = string.Join( ";", Array.ConvertAll(groups, i => i.ToString() ) );
      var args = new Dictionary<string, string>() {
          { "projectid", GetProjectId().ToString() },
          { "requirerelease", ( autoRelease ? "0" : "1" ) },
          { "targetgroups", groupString },
          { "accountid", Account.GetLoggedInAccountDetails().GetId().ToString() }
      };

      // The form request receives two loading-screen actions that share one tag, plus the
      // OnSubmittedUpdate callback; this coroutine waits until the request completes.
      yield return StartCoroutine (
          WebRequestForm.StartPostFormRequest(
          Quamelor.ArchStructureDALMERA.RequestsAPI.ENDPOINT_SUBMIT_UPDATE, args,
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StartLoading("meldet neue Update: ", "ProjectLifecycle::SubmitApprovalRequest"),
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StopLoading("ProjectLifecycle::SubmitApprovalRequest"),
          OnSubmittedUpdate
          )
      );
    }

    protected void SelectProject(Id<ProjectId> projectId) {
      // Reads the metadata from the local cache only; RefreshMetaData is what syncs it first.
      ProjectData = ProjectMetadata.LoadFromCache(projectId, LocalPathManager.GetLocalCache());
    }

    public void DeselectProject() {
      ProjectData = null;
    }

    public void OpenByCurrentStatus() {
      DBug.Log(string.Empty, "ProjectLifecycle::OpenUpdateSubmission", Quamelor.BaseDALMERA.Development.VerbosityLevel.VERB);
      // Any other status opens nothing; this call needs a selected project.
      switch (GetLifecycleState()) {
        case ProjectLifecycleStatus.UPDATE:
          OpenUpdateSubmission();
          break;

        case ProjectLifecycleStatus.APPROVAL:
          OpenApprovalProgress();
          break;

        case ProjectLifecycleStatus.APPROVED:
          OpenApprovalReady();
          break;
      }
    }

    public void OpenUpdateSubmission() {
      DBug.Log(string.Empty, "ProjectLifecycle::OpenUpdateSubmission", Quamelor.BaseDALMERA.Development.VerbosityLevel.VERB);
      // Does not check the status itself; OpenByCurrentStatus calls it only in UPDATE.
      UpdateSubmission.Instance.StartSubmission(GetProjectData());
    }

    public void OpenApprovalProgress() {
      DBug.Log(string.Empty, "ProjectLifecycle::OpenApprovalProgress", Quamelor.BaseDALMERA.Development.VerbosityLevel.VERB);

      // Checked again because this method is public and can be called directly.
      if (GetLifecycleState() != ProjectLifecycleStatus.APPROVAL) {
        DBug.Log("Invalid LifecycleState: " + GetLifecycleState(), "ProjectLifecycle::OpenApprovalProgress", Quamelor.BaseDALMERA.Development.VerbosityLevel.VERB);
        return;
      }

      // Passes the full metadata and runs the approval view as a coroutine on this component.
      StartCoroutine(ApprovalProgress.Instance.ShowApprovalProgress(GetProjectData()));
    }

    public void OpenApprovalReady() {
      DBug.Log(string.Empty, "ProjectLifecycle::OpenApprovalReady", VerbosityLevel.VERB);

      if (GetLifecycleState() != ProjectLifecycleStatus.APPROVED) {
        DBug.Log("Invalid LifecycleState: " + GetLifecycleState(), "ProjectLifecycle::OpenApprovalReady", VerbosityLevel.VERB);
        return;
      }

      ManualUpdateRelease.Instance.StartManualRelease();
    }

    /// <summary>
    /// Requires UPDATE status; on success OnSubmittedUpdate refreshes the status.
    /// </summary>
    public IEnumerator ResetUpdate() {
      if (!ValidateLifecycleChange(ProjectLifecycleStatus.UPDATE)) {
        yield break;
      }

      var args = new Dictionary<string, string>() {
          { "projectid", GetProjectId().ToString() }
      };

      yield return StartCoroutine (
          WebRequestForm.StartPostFormRequest(
          Quamelor.ArchStructureDALMERA.RequestsAPI.ENDPOINT_RESET_UPDATE, args,
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StartLoading("setzt Projektstatus zurück: ", "ProjectLifecycle::ResetUpdate"),
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StopLoading("ProjectLifecycle::ResetUpdate"),
          OnSubmittedUpdate
          )
      );
    }

    /// <summary>
    /// Requires APPROVAL status and, like ResetUpdate, sends only the project id.
    /// </summary>
    public IEnumerator AbortApproval() {
      if (!ValidateLifecycleChange(ProjectLifecycleStatus.APPROVAL)) {
        yield break;
      }

      var args = new Dictionary<string, string>() {
          { "projectid", GetProjectId().ToString() }
      };

      yield return StartCoroutine (
          WebRequestForm.StartPostFormRequest(
          Quamelor.ArchStructureDALMERA.RequestsAPI.ENDPOINT_ABORT_APPROVAL, args,
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StartLoading("storniert Genehmigungsanfrage: ", "ProjectLifecycle::AbortApproval"),
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StopLoading("ProjectLifecycle::AbortApproval"),
          OnSubmittedUpdate
          )
      );
    }

    /// <summary>
    /// Requires APPROVAL status but reports through OnAppliedUpdate, so the project index is synced
    /// as well.
    /// </summary>
    public IEnumerator ForceUpdate() {
      if (!ValidateLifecycleChange(ProjectLifecycleStatus.APPROVAL)) {
        yield break;
      }

      var args = new Dictionary<string, string>() {
          { "projectid", GetProjectId().ToString() }
      };

      yield return StartCoroutine (
          WebRequestForm.StartPostFormRequest(
          Quamelor.ArchStructureDALMERA.RequestsAPI.ENDPOINT_FORCE_UPDATE, args,
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StartLoading("erzwingt Update im Projekt: ", "ProjectLifecycle::ForceUpdate"),
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StopLoading("ProjectLifecycle::ForceUpdate"),
          OnAppliedUpdate
          )
      );
    }

    /// <summary>
    /// Requires APPROVED status and, like ForceUpdate, finishes with OnAppliedUpdate.
    /// </summary>
    public IEnumerator ApplyApprovedUpdate() {
      if (!ValidateLifecycleChange(ProjectLifecycleStatus.APPROVED)) {
        yield break;
      }

      var args = new Dictionary<string, string>() {
          { "projectid", GetProjectId().ToString() }
      };

      yield return StartCoroutine (
          WebRequestForm.StartPostFormRequest(
          Quamelor.ArchStructureDALMERA.RequestsAPI.ENDPOINT_APPLY_APPROVED_UPDATE, args,
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StartLoading("aktualisiert das Projekt: ", "ProjectLifecycle::ApplyApprovedUpdate"),
          () => Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StopLoading("ProjectLifecycle::ApplyApprovedUpdate"),
          OnAppliedUpdate
          )
      );
    }

    public bool GetProjectMatchesLifecycleStatus(ProjectLifecycleStatus status) {
      DBug.Log(string.Empty, "Quamelor.MilaLin.UI.ToolButton::GetProjectMatchesLifecycleStatus", VerbosityLevel.HIGHVERB);

      // With no selection this reports no match instead of throwing.
      if( ProjectData == null ) {
        return false;
      }

      if( GetProjectData().GetLifecycleStatus() != status ) {
        return false;
      }

      return true;
    }

    #endregion Methods



    #region Request Callbacks

    /// <summary>
    /// A submission, reset or abort changed the project's status: it is read again.
    /// </summary>
    protected void OnSubmittedUpdate(string message) {
      DBug.Log(message, "ProjectLifecycle::OnSubmittedUpdate", VerbosityLevel.VERB);
      // Refresh re-syncs metadata under the loading screen and then notifies
      // OnLifecycleChangeDelegate listeners.
      StartCoroutine(Refresh());
    }

    /// <summary>
    /// An update was applied to the live version: the status is read again, and the index learns
    /// of the new version.
    /// </summary>
    protected void OnAppliedUpdate(string message) {
      DBug.Log(message, "ProjectLifecycle::OnAppliedUpdate", VerbosityLevel.VERB);
      StartCoroutine(Refresh());
      // Started alongside Refresh rather than after it, so the index sync does not wait for the
      // status refresh.
      StartCoroutine(ProjectIndex.Instance.SyncIndex());
    }

    #endregion Request Callbacks
  }
}
