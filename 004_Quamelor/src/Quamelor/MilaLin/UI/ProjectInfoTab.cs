/*
 * Shows a project's metadata in the info panel by turning it into info data and handing it to
 * InfoTabAdmin as the current selection. OpenProjectInfo stores the displayed project and its id,
 * applies the cached metadata at once and, when no project is focused, starts a coroutine that
 * syncs the metadata through ProjectCache. When the cache reports a finished sync for the
 * displayed id, the panel slideshow is refreshed with the project's image paths. Closing the info
 * panel resets the stored project, so later sync reports no longer match.
 */
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Prirevo.ProjectUtil;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using EditorInterface = Quamelor.Packages.InterfaceDALMERA.EditorInterface;

namespace Quamelor.MilaLin.UI
{
    public class ProjectInfoTab : MonoBehaviour
    {
        //////////////////////////////////////

        // PROPERTIES     
        protected IProjectMetadata DisplayedProject;
        /// <summary>
        /// Empty means no project is displayed; OnSyncMetadata compares incoming ids against this
        /// value.
        /// </summary>
        protected Id<ProjectId> DisplayedProjectId = Id<ProjectId>.Empty;

        private static ProjectInfoTab _inst;
        public static ProjectInfoTab Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<ProjectInfoTab>();
                }

                if (!_inst)
                {
                    _inst = new GameObject(typeof(ProjectInfoTab).ToString()).AddComponent<ProjectInfoTab>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// Unlike Instance, this never finds or creates a component, so it can be used during
        /// teardown.
        /// </summary>
        public static bool GetHasInstance() => _inst != null;


        //////////////////////////////////////
        // GENERAL METHODS

        protected void Awake()
        {
            // Both subscriptions are made once per component lifetime and removed again in
            // OnDestroy.
            EditorInterface.EditorInterface.Instance.InfoPanel.OnPanelClose_Delegate += OnClose;
            ProjectCache.Instance.OnSyncMetadataCompleteDelegate += OnSyncMetadata;
        }

        protected void OnDestroy()
        {
            // Cleanup: Events
            if (EditorInterface.EditorInterface.GetHasInstance())
            {
                EditorInterface.EditorInterface.Instance.InfoPanel.OnPanelClose_Delegate -= OnClose;
            }

            if (ProjectCache.GetHasInstance())
            {
                ProjectCache.Instance.OnSyncMetadataCompleteDelegate -= OnSyncMetadata;
            }
        }

        protected IEnumerator RefreshProjectMetadata(IProjectMetadata projectData)
        {
            // Waits for the cache sync; the updated images are applied in OnSyncMetadata, which
            // listens to the cache's completion event.
            yield return StartCoroutine(ProjectCache.Instance.SyncMetaData(projectData.GetId()));    
        }

        protected void OnSyncMetadata(Id<ProjectId> projectId)
        {
            // Skip if metadata not updated
            if (projectId != DisplayedProjectId) { return;}     

            // Refresh images
            EditorInterface.EditorInterface.Instance.InfoPanel.UpdateSlideshow(DisplayedProject.GetPathsImages());
        }

        protected void OnClose()
        {
            // Resetting the id to Empty makes OnSyncMetadata ignore syncs that finish after the
            // panel was closed.
            DisplayedProject = null;
            DisplayedProjectId = Id<ProjectId>.Empty;
        }

        protected void ApplyProjectInfo(Id<ProjectId> projectId, ProjectInfoLinkSelection linkSelection = ProjectInfoLinkSelection.All)
        {
            // Loads the metadata from the local cache by id and passes it on to the overload that
            // takes metadata.
            ApplyProjectInfo(ProjectMetadata.LoadFromCache(projectId, LocalPathManager.GetLocalCache()), linkSelection);
        }

        protected void ApplyProjectInfo(IProjectMetadata projectData, ProjectInfoLinkSelection linkSelection = ProjectInfoLinkSelection.All)
        {
            // Going through SetSelectedInfo means an active hover in InfoTabAdmin still takes
            // priority over this project info.
            DBug.Log(projectData.GetId());
            
            // Prepare and apply data
            InfoTabAdmin.Instance.SetSelectedInfo(
                ProjectInfoData.FromProjectMetadata(
                    this, 
                    projectData, 
                    LocalPathManager.GetLocalCache(), 
                    linkSelection));
        }

        
        //////////////////////////////////////

        // OPEN INFO
        
        public void OpenProjectInfoOfFocussedProject()
        {
            // Expects a focused project; the result of GetFocussedProject is used without a check.
            OpenProjectInfo(ProjectFocus.Instance.GetFocussedProject().GetProjectData());
        }
        
        public void OpenProjectInfo(IProjectMetadata projectData)
        {
            DBug.Log(projectData.GetId());

            // Store
            DisplayedProject = projectData;
            // Stored before the info is applied and the sync started, so a sync report for this id
            // is recognised in OnSyncMetadata.
            DisplayedProjectId = projectData.GetId();

            // Process info
            bool projectIsFocussed = ProjectFocus.Instance.GetHasFocussedProject();
            // A focussed project gets no project links, any other all of them.
            ProjectInfoLinkSelection linkFocus = projectIsFocussed 
                ? ProjectInfoLinkSelection.None 
                : ProjectInfoLinkSelection.All;

            // Apply cached info
            ApplyProjectInfo(projectData, linkFocus);

            // Refresh 
            if (projectIsFocussed) { return; }
            // Example: with no focused project the links are set to All and the metadata is
            // synced; with a focused project the links are None and no sync is started.
            StartCoroutine(RefreshProjectMetadata(projectData));
        }
    }
}
