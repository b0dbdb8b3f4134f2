/*
 * Builds the project picker in the tool config panel and lets the user browse projects by
 * category. SpawnTab first resets all state, then spawns an owner button, one button per group,
 * and a "more" button for discovered projects. Last comes an optional new-project button, then a
 * divider. Each category's project ids go into ProjectsAssigned before FindProjectsMore runs, so
 * "more" holds only discovered projects not already shown elsewhere. Clicking a category loads
 * that category's metadata from the local cache into DisplayedProjects and rebuilds the entry
 * buttons. Clicking an entry opens its info and moves the view to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.MilaLin.World;
using Quamelor.Packages.InterfaceDALMERA;
using Prirevo;
using Prirevo.AccountUtil;
using Prirevo.GroupUtil;
using Prirevo.ProjectUtil;
using Prirevo.WeblinkUtil;
using UnityEngine;
using UnityEngine.Networking;
using EditorInterface = Quamelor.Packages.InterfaceDALMERA.EditorInterface;


namespace Quamelor.MilaLin.UI

{
    /// <summary>
    /// Spawns the UI for projects, to select em.
    /// </summary>
    public class ProjectConfigTab : BaseConfigTab
    {
        // Fields
        private static ProjectConfigTab        _inst;

        [Header("Connections")]
        protected      ListButton              CategoryOwnerButton;
        /// <summary>
        /// One button per group that has projects, added by SpawnCategoryGroup.
        /// </summary>
        protected      List<ListButton>        CategoriesGroupButtons = new List<ListButton>();
        /// <summary>
        /// Maps each group button's id to its group so OnClickCategoryGroup can find which group
        /// was clicked.
        /// </summary>
        protected      IdDictionary<ButtonId, GroupData>
                                               GroupButtonIds = new IdDictionary<ButtonId, GroupData>();
        protected      ListButton              CategoryMoreButton;
        protected      GameObject              NewProjectDivider;
        protected      ListButton              NewProjectButton;

        /// <summary>
        /// Ids already covered by the owner or group categories during the current spawn;
        /// FindProjectsMore subtracts these from the discovered projects.
        /// </summary>
        private        IdList<ProjectId>       ProjectsAssigned    = new IdList<ProjectId>();
        /// <summary>
        /// Discovered projects in neither the owner nor any group category; filled by
        /// FindProjectsMore and shown by OnClickCategoryMore.
        /// </summary>
        private        IdList<ProjectId>       ProjectsMore        = new IdList<ProjectId>();
        /// <summary>
        /// Metadata for the category picked last; SpawnProjectEntries spawns one entry per item.
        /// </summary>
        protected      List<ProjectMetadata>   DisplayedProjects   = new List<ProjectMetadata>();

        protected      List<ListButton>   ProjectEntries     = new List<ListButton>();
        /// <summary>
        /// Maps each entry button's id to its project so OnClickProject can resolve the click.
        /// </summary>
        protected      IdDictionary<ButtonId, ProjectMetadata>   ProjectButtonData = new IdDictionary<ButtonId, ProjectMetadata>();


        // Methods
        public static ProjectConfigTab Instance
        {
            get
            {
                // Reuses a tab already in the scene; only if none is found is a new GameObject
                // created with this component.
                if (!_inst)
                {
                    _inst = FindObjectOfType<ProjectConfigTab>();
                }

                if (!_inst)
                {
                    _inst = new GameObject(typeof(ProjectConfigTab).ToString()).AddComponent<ProjectConfigTab>();
                }

                return _inst;
            }
        }


        /// <summary>
        /// Rebuilds the entry buttons from DisplayedProjects, so the old category's entries are
        /// removed before the new ones appear.
        /// </summary>
        protected void RefreshProjectList()
        {
            DespawnProjectEntries();
            SpawnProjectEntries();
        }


        protected void DespawnProjectEntries()
        {
            foreach (var abstractButton in ProjectEntries)
            {
                // Skips entries whose objects were already destroyed, which Unity's overloaded
                // null check reports as null.
                if (abstractButton == null)
                    continue;

                Destroy(abstractButton.gameObject);
            }

            // Clear all project buttons:
            ProjectEntries.Clear();
            // Cleared together with ProjectEntries so a click on an old button id no longer
            // resolves to a project.
            ProjectButtonData.Clear();
        }


        protected void SpawnProjectEntries()
        {
            foreach (var metadata in DisplayedProjects)
            {
                Texture2D tex = null;

                // Passes a null texture, so every entry is spawned without an image.
                ListButton entry = EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddImageButton(metadata.GetName(), tex, "\uF054", null);

                ProjectEntries.Add(entry);
                ProjectButtonData.Add(entry.GetId(), metadata);
                entry.OnClickDelegate += OnClickProject;
            }
        }


        protected void OnClickCategoryOwner(Id<ButtonId> buttonId)
        {
            LoadDisplayedProjects(ProjectIndex.Instance.GetOwnedProjects());
            RefreshProjectList();
        }
        protected void OnClickCategoryGroup(Id<ButtonId> buttonId)
        {
            IdDictionary<GroupId, IdList<ProjectId>> groupProjects = ProjectIndex.Instance.GetGroupProjects();
            // Re-reads the group projects at click time and picks the list for the group mapped to
            // the clicked button.
            LoadDisplayedProjects(groupProjects.GetId(GroupButtonIds[buttonId].GetId()));
            RefreshProjectList();
        }
        protected void OnClickCategoryMore(Id<ButtonId> buttonId)
        {
            // Uses the list computed at spawn time, unlike the owner and group handlers, which
            // query the index again.
            LoadDisplayedProjects(ProjectsMore);
            RefreshProjectList();
        }

        protected void OnClickProject(Id<ButtonId> buttonId)
        {
            ProjectInfoTab.Instance.OpenProjectInfo(ProjectButtonData[buttonId]);
            GeoPlacement.Instance.MoveToProject(ProjectButtonData[buttonId]);
        }


        protected void OnClickNewProject(Id<ButtonId> buttonId)
        {
            // Both a missing account and a public user go to the landing page creator; only a
            // logged-in non-public user starts project creation.
            AccountData details = Account.GetLoggedInAccountDetails();
            // We don't have account details. That means something is wrong, and we really shouldn't be onto this thing.
            if (details == null)
            {
                AppSwitch.WorldReference.OnClickOpenLandingPageCreator();
                return;
            }

            if (Account.GetIsPublicUser())
            {
                AppSwitch.WorldReference.OnClickOpenLandingPageCreator();
                return;
            }

            StartCoroutine(Weblink.CreateProject());
        }


        /// <summary>
        /// Runs at the start of SpawnTab; without it a second spawn would add the same ids to
        /// ProjectsAssigned and ProjectsMore again.
        /// </summary>
        protected void Clear()
        {
            // Project Filter
            CategoryOwnerButton = null;
            CategoriesGroupButtons.Clear();
            GroupButtonIds.Clear();
            CategoryMoreButton = null;
            NewProjectButton = null;

            ProjectsAssigned.Clear();
            ProjectsMore.Clear();

            // Destroys entries before DisplayedProjects is emptied, so the first
            // RefreshProjectList in SpawnTab spawns no entries until a category is clicked.
            DespawnProjectEntries();
            DisplayedProjects.Clear();
            ProjectButtonData.Clear();
        }


        /// <summary>
        /// Replaces the displayed list with one metadata object per id, read from the local cache
        /// in the order of projectIds.
        /// </summary>
        protected void LoadDisplayedProjects(IdList<ProjectId> projectIds)
        {
            DisplayedProjects.Clear();
            foreach (var projectId in projectIds)
            {
                DisplayedProjects.Add(ProjectMetadata.LoadFromCache(projectId, LocalPathManager.GetLocalCache()));
            }
        }


        protected override void SpawnTab()
        {
            Clear();

            SpawnCategoryOwner();
            SpawnCategoriesGroup();
            // Must follow the owner and group spawns, since it relies on ProjectsAssigned being
            // filled. For example, discovered {A, B, C}, owned {A} and one group {B} give
            // ProjectsMore {C}.
            FindProjectsMore();
            SpawnCategoryMore();
            SpawnNewProject();

            EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddDivider();

            RefreshProjectList();
        }


        protected void SpawnCategoryOwner()
        {
            // With no owned projects, no owner button is spawned and nothing is added to
            // ProjectsAssigned, so discovered owned projects would land in "more".
            IdList<ProjectId> projects = ProjectIndex.Instance.GetOwnedProjects();

            // Technically we have already cached the projects.
            // But we will do it anyway to process the information properly
            if (projects.Count == 0)
            {
                // No information is cached at the moment.
                // Please retrieve information before requesting this method!
                return;
            }


            ProjectsAssigned.AddRange(projects);


            CategoryOwnerButton = EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF007", "Eigene Projekte");
            CategoryOwnerButton.OnClickDelegate += OnClickCategoryOwner;

        }


        protected void SpawnCategoriesGroup()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.ProjectConfigTab::SpawnCategoriesGroup", VerbosityLevel.Verbose, false);
            IdDictionary<GroupId, IdList<ProjectId>> groups = ProjectIndex.Instance.GetGroupProjects();

            // Each group id from the project index is used as a key into the logged-in account's
            // groups to get the name for its button.
            IdDictionary<GroupId, GroupData> userGroups = Account.GetLoggedInAccountDetails().GetGroups();

            foreach (var kvp in groups)
            {
                SpawnCategoryGroup(userGroups[kvp.Key], kvp.Value);
            }
        }


        protected void SpawnCategoryGroup(GroupData group, IdList<ProjectId> projectIds)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.ProjectConfigTab::SpawnCategoryGroup", VerbosityLevel.Verbose, false);
            // Empty groups get no button and add nothing to ProjectsAssigned.
            if (projectIds.Count == 0)
            {
                DBug.Log("No projects in Group", "Quamelor.MilaLin.UI.ProjectConfigTab::SpawnCategoryGroup", VerbosityLevel.Verbose, false);
                return;
            }

            ProjectsAssigned.AddRange(projectIds);

            ListButton buttonGroup = EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddButton(FontAwesome.Group, group.GetName());

            CategoriesGroupButtons.Add(buttonGroup);
            GroupButtonIds.Add(buttonGroup.GetId(), group);

            buttonGroup.OnClickDelegate += OnClickCategoryGroup;
        }
        protected void FindProjectsMore()
        {
            IdList<ProjectId> discoveredProjects = ProjectIndex.Instance.GetDiscoveredProjects();
            DBug.Log("Checking " + discoveredProjects.Count + " discovered projects against " + ProjectsAssigned.Count + " assigned projects.", "Quamelor.MilaLin.UI.ProjectConfigTab::FindProjectsMore", VerbosityLevel.Verbose, false);

            foreach (var pId in discoveredProjects)
            {
                // A project found in several places is added once per discovered occurrence, since
                // only ProjectsAssigned is checked, not ProjectsMore.
                if (
                    ProjectsAssigned.Contains(pId) == false
                )
                {
                    // This project isn't in owner and has no group entry. It's a more project.
                    ProjectsMore.Add(pId);
                }
            }
        }
        protected void SpawnCategoryMore()
        {
            // No button is spawned when every discovered project already belongs to a category.
            if (ProjectsMore.Count == 0)
                return;

            // Public users get the label "all projects", others "further projects"; both open the
            // same list.
            if (Account.GetIsPublicUser())
            {
                CategoryMoreButton = EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddButton(FontAwesome.ExploreProjects, "Alle Projekte");
            }
            else
            {
                CategoryMoreButton = EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddButton(FontAwesome.ExploreProjects, "Weitere Projekte");
            }
            
            CategoryMoreButton.OnClickDelegate += OnClickCategoryMore;
        }


        protected void SpawnNewProject()
        {
            AccountData details = Account.GetLoggedInAccountDetails();
            // Accounts for which GetIsPresident(true) returns true get no new-project button.
            if (details.GetIsPresident(true))
                return;

            NewProjectButton = EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF067", "Neues Projekt");
            NewProjectButton.OnClickDelegate += OnClickNewProject;
        }
    }
}
