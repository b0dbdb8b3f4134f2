/*
 * Keeps an index of project IDs for the logged-in user and stores it as a JSON file under the path
 * fixed by SetUp. The IDs are grouped by how the user reaches a project: owned, per group, through
 * pending leader requests, or found by an unfiltered search. SetUp must run first; it also
 * subscribes to account switches, and each switch ends in a full refresh. RefreshIndex clears the
 * account lists, runs the server fetches in parallel, rebuilds the combined account list, saves,
 * and raises the refreshed delegate. Every fetched project goes through AddProject, which applies
 * the visibility rule, while RemoveProject strips an ID from every list.
 */
namespace Prirevo.ProjectUtil
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    using UnityEngine;

    using Quamelor.ArchStructureDALMERA;
    using Quamelor.BaseDALMERA;
    using Quamelor.BaseDALMERA.Data;
    using Quamelor.BaseDALMERA.Delegates;
    using Quamelor.BaseDALMERA.Development;
    using Quamelor.BaseDALMERA.JSON;
    using Quamelor.BaseDALMERA.UI;

    using Prirevo.AccountUtil;
    using Prirevo.GroupUtil;

    /// <summary>
    /// Singleton component that owns the project ID lists. Every fetch, save and access check in
    /// the program reads or writes these fields.
    /// </summary>
    public class ProjectIndex : MonoBehaviour
    {
        #region Fields

        #region Static

        // singleton
        private static ProjectIndex _inst;

        //============================================================================================================//

        #endregion // Static

        #region Variables

        // state
        protected bool IsSetUp;

        // file handling
        protected string PathIndex = "";

        // containers
        protected IdList<ProjectId> OwnedProjects
        = new IdList<ProjectId>();
        /// <summary>
        /// Group ID mapped to that group's project IDs. The values are filled by
        /// RefreshGroupProjects and searched by RemoveProject and CheckProjectIsAccessible.
        /// </summary>
        protected IdOrderedDictionary<GroupId, IdList<ProjectId>> GroupProjects
        = new IdOrderedDictionary<GroupId, IdList<ProjectId>>();
        /// <summary>
        /// Filled by two requests, approvals and then sharing, into the same list. AddProject's
        /// Contains check keeps a project that has both kinds of request from being listed twice.
        /// </summary>
        protected IdList<ProjectId> LeaderRequestProjects
        = new IdList<ProjectId>();
        /// <summary>
        /// Clear leaves this list untouched, so its entries survive refreshes and account switches.
        /// An entry leaves only through RemoveProject, either directly or when AddProject sees the
        /// project become invisible.
        /// </summary>
        protected IdList<ProjectId> DiscoveredProjects
        = new IdList<ProjectId>();

        // account specific
        protected IdList<ProjectId> AccountSpecificProjects
        = new IdList<ProjectId>();

        //============================================================================================================//

        #endregion // Variables

        #region Properties

        public static ProjectIndex Instance
        {
            // Returns the cached instance, or else one found in the scene, or else a new one. A
            // new instance still needs SetUp before it can refresh, save or load.
            get
            {
                // Unity's bool conversion treats a destroyed component as false, so a destroyed
                // instance is looked up again instead of being returned.
                if ( !_inst )
                {
                    _inst = FindObjectOfType<ProjectIndex>();
                }

                if ( !_inst )
                {
                    // No instance exists in the scene, so one is created on a new GameObject named
                    // after the type.
                    _inst = new GameObject( typeof( ProjectIndex ).ToString() )
                    .AddComponent<ProjectIndex>();
                }

                return _inst;
            }
        }

        #endregion //Properties

        #region Delegates

        /// <summary>
        /// Raised by AddProject only when an ID is newly added to a list and the project is
        /// visible.
        /// </summary>
        public SetProjectMetadata OnProjectAddedDelegate;
        /// <summary>
        /// Raised by RemoveProject only when at least one list actually held the ID.
        /// </summary>
        public SetProjectId OnProjectRemovedDelegate;
        /// <summary>
        /// Raised at the end of RefreshIndex, after the index has been saved and before the loading
        /// screen stops.
        /// </summary>
        public Raise OnIndexRefreshedDelegate;

        //============================================================================================================//

        #endregion // Delegates

        #endregion // Fields

        #region Accessors & Mutators

        #region Get Project IDs

        public IdList<ProjectId> GetOwnedProjects()
        {
            return OwnedProjects;
        }
        public IdOrderedDictionary<GroupId, IdList<ProjectId>> GetGroupProjects()
        {
            return GroupProjects;
        }
        public IdList<ProjectId> GetGroupProjects
        (
            Id<GroupId> groupId
        )
        {
            // A key exists only for a group whose RefreshGroupProjects has finished since the last
            // Clear, or for a group read back by LoadIndexFromFile.
            return GroupProjects[groupId];
        }
        public IdList<ProjectId> GetLeaderRequestProjects()
        {
            return LeaderRequestProjects;
        }
        public IdList<ProjectId> GetDiscoveredProjects()
        {
            return DiscoveredProjects;
        }

        //================================================================================================================//

        #endregion // Get Project IDs

        #endregion // Accessors & Mutators

        //============================================================================================================//

        #region Unity Methods

        public void SetUp
        (
            string pathRoot
        )
        {
            // Every method that reads or writes the index file checks this flag and logs an error
            // if SetUp has not run.
            IsSetUp = true;
            // The index file path is the given root joined with the relative path that CachePath
            // supplies.
            PathIndex = pathRoot + CachePath.GetProjectsIndex_Full();

            // Each call adds the handler again. After a second SetUp call, every account switch
            // would start two refreshes.
            Account.OnAccountSwitchedDelegate += OnAccountSwitched;
        }

        //------------------------------------------------------------------------------------------------------------//

        private void OnDestroy()
        {
            // The account delegate is reached through the type and outlives this component, so the
            // handler is removed to stop it firing on a destroyed object.
            Account.OnAccountSwitchedDelegate -= OnAccountSwitched;
        }

        //================================================================================================================//

        #endregion // Unity Methods

        //============================================================================================================//

        #region Event Handlers and Callbacks

        /// <summary>
        /// Refreshes the whole index from the server.
        /// </summary>
        protected IEnumerator RefreshIndex()
        {
            DBug.Log( "", "Prirevo.ProjectUtil.ProjectIndex::RefreshIndex"
                      ,VerbosityLevel.DEBUG );

            // Returns before the loading screen starts, so a failed call leaves no loading phase
            // open.
            if ( !IsSetUp )
            {
                DBug.Log( "Please call SetUp first"
                          , "Prirevo.ProjectUtil::ProjectIndex"
                          ,VerbosityLevel.ERROR );
                yield break;
            }


            // Opens a loading session under the key "ProjectIndex::RefreshIndex". The StopLoading
            // call at the end closes it with the same key.
            BaseLoadingScreen.Instance.StartLoading( "aktualisiert"
                                                     ,"ProjectIndex::RefreshIndex" );
            BaseLoadingScreen.Instance.AddPhase( "projekt index" );
            // Empties the account-based lists so results from a previous account do not remain.
            // DiscoveredProjects is kept.
            Clear();

            // The four fetches run at once, each filling its own list. Waiting for all of them is
            // needed before the combined list can be built.
            ParallelCoroutine pc = new ParallelCoroutine( this );
            pc.StartCoroutine( RefreshOwnedProjects() );
            pc.StartCoroutine( RefreshGroupsProjects() );
            pc.StartCoroutine( RefreshLeaderRequestProjects() );
            pc.StartCoroutine( DiscoverAllAccessibleProjects() );
            yield return pc.WaitForAllCoroutines( 0.1f, 0.2f );


            // Runs only after the wait, because it concatenates the owned, leader request and
            // group lists that the fetches have just filled.
            RefreshAccountSpecificProjects();

            // Writes the rebuilt lists to disk, even though AddProject has already saved after
            // each single addition.
            SaveIndex();

            if ( OnIndexRefreshedDelegate != null )
            {
                OnIndexRefreshedDelegate();
            }

            BaseLoadingScreen.Instance.StopLoading( "ProjectIndex::RefreshIndex" );
        }

        //------------------------------------------------------------------------------------------------------------//

        protected IEnumerator RefreshOwnedProjects()
        {
            // Emptied before the account check, so the list stays empty when no one is logged in.
            OwnedProjects.Clear();

            AccountData accountDetails = Account.GetLoggedInAccountDetails();
            // Without a logged-in account there is no owner ID to search by, so the fetch is
            // skipped.
            if ( accountDetails == null )
            {
                yield break;
            }

            CallbackData<string> callback = new CallbackData<string>();

            // The search filters by the account ID. The coroutine passes the raw JSON text into
            // the callback, which is read once the yield returns.
            yield return
            (
                StartCoroutine
                (
                    Project.FindProjects
                    (
                        callback.SetData
                        ,accountDetails.GetId()
                        ,null // the project ids
                        ,""   // search query
                        ,ProjectLifecycleStatus.Unknown
                        ,true  // show current, without private
                        ,true  // show current, with private - defaults to show members
                    )
                )
            );

            // Parsing happens only after the request coroutine has finished, so the callback
            // already holds the response.
            JSONNode receivedProjects = JSONNode.Parse( callback.GetData() );

            AddReceivedProjectsToList( ref OwnedProjects, receivedProjects );
        }

        //------------------------------------------------------------------------------------------------------------//

        protected IEnumerator RefreshGroupsProjects()
        {
            DBug.Log( "", "Prirevo.ProjectUtil.ProjectIndex::RefreshGroupsProjects"
                      ,VerbosityLevel.DEBUG );

            // Removes all group keys, so groups the account no longer belongs to disappear from
            // the index.
            GroupProjects.Clear();

            AccountData accountDetails = Account.GetLoggedInAccountDetails();
            if ( accountDetails == null )
            {
                yield break;
            }

            ParallelCoroutine pc = new ParallelCoroutine( this );
            // Starts one request per group of the account, and all of them are awaited together
            // below.
            foreach ( KeyValuePair<Id<GroupId>, GroupData> group in accountDetails.GetGroups() )
            {
                pc.StartCoroutine( RefreshGroupProjects( group.Key ) );
            }
            yield return pc.WaitForAllCoroutines( 0.1f, 0.2f );
        }

        //------------------------------------------------------------------------------------------------------------//

        protected IEnumerator RefreshGroupProjects
        (
            Id<GroupId> groupId
        )
        {
            // Searches by group ID alone, with the account argument set to -1.
            CallbackData<string> callback = new CallbackData<string>();

            yield return
                        (
                            StartCoroutine
                            (
                                Project.FindProjects
                                (
                                    callback.SetData
                                    ,-1
                                    ,new long[]{ ( long )groupId }
                                    ,""
                                    ,ProjectLifecycleStatus.Unknown
                                    ,true   // current, without private
                                    ,true   // current, with private as member
                                )
                            )
            );
            JSONNode receivedProjects = JSONNode.Parse( callback.GetData() );
            // Results are collected into a fresh list and then stored under the group key,
            // replacing whatever that key held before.
            IdList<ProjectId> _projectList = new IdList<ProjectId>();
            AddReceivedProjectsToList
            (
                ref _projectList
                ,receivedProjects
            );
            // Makes sure the key exists before SetId stores the list under it.
            if ( !GroupProjects.ContainsKey( groupId ) )
            {
                GroupProjects.Add( groupId, new IdList<ProjectId>() );
            }
            GroupProjects.SetId( groupId, _projectList );
        }

        //------------------------------------------------------------------------------------------------------------//

        protected void AddReceivedProjectsToList
        (
            ref IdList<ProjectId> list
            ,JSONNode receivedProjects
        )
        {
            // response is a list of projects
            for ( int i = 0; i < receivedProjects["data"].Count; ++i )
            {
                // create metadata from project data
                ProjectMetadata projectMetadata = new ProjectMetadata( receivedProjects["data"][i] );
                // Each item under the "data" array becomes metadata and passes through AddProject,
                // which can skip it, add it and save, or remove it from every list.
                AddProject( ref list, projectMetadata );
            }
        }

        /// <summary>
        /// The two request kinds are fetched one after the other, not in parallel, and both append
        /// to LeaderRequestProjects. They are not cleared between them.
        /// </summary>
        protected IEnumerator RefreshLeaderRequestProjects()
        {
            DBug.Log( "", "Prirevo.ProjectUtil::RefreshLeaderRequestProjects"
                      ,VerbosityLevel.DETAIL );

            LeaderRequestProjects.Clear();

            yield return StartCoroutine( RefreshApprovalUpdateProjects() );
            yield return StartCoroutine( RefreshSharingUpdateProjects() );
        }

        /// <summary>
        /// Approval requests addressed to the logged-in user as leader. Without account details
        /// nothing is added.
        /// </summary>
        protected IEnumerator RefreshApprovalUpdateProjects()
        {
            DBug.Log( "", "Prirevo.ProjectUtil::RefreshLeaderRequestProjects"
                      ,VerbosityLevel.DETAIL );

            AccountData accountDetails = Account.GetLoggedInAccountDetails();
            if ( accountDetails == null )
            {
                DBug.Log( "Invalid AccountDetails"
                          , "Prirevo.ProjectUtil::RefreshLeaderRequestProjects"
                          ,VerbosityLevel.WARNING );
                yield break;
            }

            CallbackData<string> callback = new CallbackData<string>();

            yield return
                        (
                            StartCoroutine
                            (
                                Lifecycle.GetApprovalRequestsForLeader
                                (
                                    accountDetails.GetId()         // leaderId
                                    ,callback.SetData              // callback
                                )
                            )
            );

            JSONNode receivedProjects = JSONNode.Parse( callback.GetData() );
            DBug.Log( "Received Projects: " + receivedProjects
                      , "Prirevo.ProjectUtil::RefreshLeaderRequestProjects"
                      ,VerbosityLevel.DETAIL );

            // Unlike project searches, this response is a plain array of requests, so it uses the
            // leader request parser.
            AddReceivedLeaderRequestProjectsToList( ref LeaderRequestProjects, receivedProjects );
        }

        /// <summary>
        /// Sharing requests addressed to the logged-in user as leader. The results are appended to
        /// the approval results already in the list.
        /// </summary>
        protected IEnumerator RefreshSharingUpdateProjects()
        {
            DBug.Log( "", "Prirevo.ProjectUtil::RefreshLeaderRequestProjects"
                      ,VerbosityLevel.DETAIL );

            AccountData accountDetails = Account.GetLoggedInAccountDetails();
            if ( accountDetails == null )
            {
                yield break;
            }

            CallbackData<string> callback = new CallbackData<string>();

            yield return
                        (
                            StartCoroutine
                            (
                                ProjectSharing.GetRequestsForLeader
                                (
                                    accountDetails.GetId() // leaderId
                                    ,callback.SetData      // callback
                                )
                            )
            );
            JSONNode receivedProjects = JSONNode.Parse( callback.GetData() );

            AddReceivedLeaderRequestProjectsToList( ref LeaderRequestProjects, receivedProjects );
        }

        /// <summary>
        /// Expects the top level to be an array. Each element's "project" member holds the project
        /// data, for example [{"project":{...}}].
        /// </summary>
        protected void AddReceivedLeaderRequestProjectsToList
        (
            ref IdList<ProjectId> list
            ,JSONNode receivedProjects
        )
        {
            // response is a list of requests, each holding a project
            for ( int i = 0; i < receivedProjects.Count; ++i )
            {
                // create metadata from project data
                ProjectMetadata projectMetadata = new ProjectMetadata( receivedProjects[i]["project"] );
                AddProject( ref list, projectMetadata );
            }
        }

        //------------------------------------------------------------------------------------------------------------//

        protected void RefreshAccountSpecificProjects()
        {
            // Rebuilt from scratch. AddRange does not remove duplicates, so a project that is both
            // owned and in a group appears twice here.
            AccountSpecificProjects.Clear();
            AccountSpecificProjects.AddRange( OwnedProjects );
            AccountSpecificProjects.AddRange( LeaderRequestProjects );
            foreach ( KeyValuePair<Id<GroupId>, IdList<ProjectId>> groupProject in GroupProjects )
            {
                AccountSpecificProjects.AddRange( groupProject.Value );
            }
        }

        //------------------------------------------------------------------------------------------------------------//

        protected void OnAccountSwitched()
        {
            DBug.Log( "", "Prirevo.ProjectUtil.ProjectIndex::OnAccountSwitched"
                      ,VerbosityLevel.DEBUG );

            // Runs the switch as a coroutine on this component, because it ends with a server
            // refresh.
            StartCoroutine( ApplyAccountSwitch() );
        }

        //================================================================================================================//

        #endregion // Event Handlers and Callbacks

        //============================================================================================================//

        #region Methods

        /// <summary>
        /// Clears all of the project ID lists
        /// </summary>
        protected void Clear()
        {
            // Clears every list except DiscoveredProjects, and nothing is saved here.
            OwnedProjects.Clear();
            GroupProjects.Clear();
            LeaderRequestProjects.Clear();
            AccountSpecificProjects.Clear();
        }

        //------------------------------------------------------------------------------------------------------------//

        /// <summary>
        /// Removes a PRojectId from the project index
        /// Note - saving is not applied to file
        /// </summary>
        /// <returns><c>true</c>, if the projectId was found and removed, <c>false</c>, otherwise.</returns>
        /// <param name="list">List.</param>
        /// <param name="projectId">Project identifier.</param>
        protected bool RemoveProjectFromList
        (
            ref IdList<ProjectId> list
            ,Id<ProjectId> projectId
        )
        {
            // Returns false when the ID is absent, so callers can tell whether anything changed.
            // The file is not updated here.
            if ( !list.Contains( projectId ) )
            {
                return false;
            }

            list.Remove( projectId );
            return true;
        }

        //------------------------------------------------------------------------------------------------------------//

        /// <summary>
        /// Saves the project index
        /// </summary>
        protected void SaveIndex()
        {
            // Without SetUp, PathIndex is still the empty string, so the write is refused.
            if ( !IsSetUp )
            {
                DBug.Log( "Please call SetUp first"
                          , "Prirevo.ProjectUtil.ProjectIndex::SaveIndex"
                          ,VerbosityLevel.ERROR );
                return;
            }

            JSONNode root = JSONNode.Empty();
            // Stores the loaded username next to the lists. LoadIndexFromFile does not read it
            // back.
            root["Username"] = Account.GetLoadedUsername();

            // AccountSpecificProjects is not written, because RefreshAccountSpecificProjects
            // derives it from the lists that are saved.
            root["OwnedProjects"] = OwnedProjects.ToJSON();
            root["GroupProjects"] = GroupProjects.ToJSON();
            root["LeaderRequestProjects"] = LeaderRequestProjects.ToJSON();
            root["DiscoveredProjects"] = DiscoveredProjects.ToJSON();

            if ( !System.IO.File.Exists( PathIndex ) )
            {
                // File.Create returns an open stream, which is closed right away so the handle is
                // released before WriteAllText.
                File.Create( PathIndex ).Close();
            }

            DBug.Log( root.ToString()
                      ,"Prirevo.ProjectUtil.ProjectIndex::SaveIndex"
                      ,VerbosityLevel.DEBUG );
            // Replaces the whole file with the current lists on every save.
            System.IO.File.WriteAllText( PathIndex, root.ToString() );
        }

        //------------------------------------------------------------------------------------------------------------//

        /// <summary>
        /// Loads the project index file
        /// Overwrites the current lists
        /// </summary>
        protected void LoadIndexFromFile()
        {
            if ( !IsSetUp )
            {
                DBug.Log( "Please call SetUp first"
                          , "Prirevo.ProjectUtil::ProjectIndex"
                          ,VerbosityLevel.ERROR );
                return;
            }

            // Reads the file written by SaveIndex and replaces the contents of the four stored
            // lists.
            JSONNode jsonNode = JSONNode.LoadFromFile( PathIndex );

            OwnedProjects.ParseJSON( jsonNode["OwnedProjects"] );
            GroupProjects.ParseJSON( jsonNode["GroupProjects"] );
            LeaderRequestProjects.ParseJSON( jsonNode["LeaderRequestProjects"] );
            DiscoveredProjects.ParseJSON( jsonNode["DiscoveredProjects"] );
        }

        //------------------------------------------------------------------------------------------------------------//

        protected IEnumerator ApplyAccountSwitch()
        {
            DBug.Log( "", "Prirevo.ProjectUtil.ProjectIndex::ApplyAccountSwitch"
                      ,VerbosityLevel.DEBUG );

            // For a public user, the previous account's projects are removed one by one before the
            // refresh. This raises a removed event for each one and also drops them from
            // DiscoveredProjects, which Clear leaves alone.
            if ( Account.GetIsPublicUser() )
            {
                RemoveAccountSpecificProjects();
            }

            // Rebuilds the index for the new account whether or not anything was removed above.
            yield return StartCoroutine( SyncIndex() );
        }

        //------------------------------------------------------------------------------------------------------------//

        protected void RemoveAccountSpecificProjects()
        {
            DBug.Log( "", "Prirevo.ProjectUtil.ProjectIndex::RemoveAccountSpecificProjects"
                      ,VerbosityLevel.DEBUG );

            if ( !IsSetUp )
            {
                DBug.Log( "Please call SetUp first"
                          , "Prirevo.ProjectUtil::ProjectIndex"
                          ,VerbosityLevel.ERROR );
                return;
            }

            // Iterates over a copy because RemoveProject removes each ID from
            // AccountSpecificProjects, which would change the list while it is being enumerated.
            List<Id<ProjectId>> projects = new List<Id<ProjectId>>( AccountSpecificProjects );
            // The combined list can hold the same ID several times. Removing duplicates means each
            // ID is removed once and raises one event.
            projects = RemoveDoubles( projects );

            DBug.Log( projects.Count + "_" + AccountSpecificProjects.Count
                      ,"Prirevo.ProjectUtil.ProjectIndex::RemoveAccountSpecificProjects"
                      ,VerbosityLevel.DEBUG );

            foreach ( Id<ProjectId> project in projects )
            {
                RemoveProject( project );
            }

            // RemoveProject does not save, so the file is written once after all removals.
            SaveIndex();
        }

        //------------------------------------------------------------------------------------------------------------//

        protected List<Id<ProjectId>> RemoveDoubles
        (
            List<Id<ProjectId>> list
        )
        {
            // Keeps the first occurrence of each ID in its original order, for example 5,3,5,7,3
            // becomes 5,3,7. Each Contains call scans the new list, so the cost grows with the
            // square of the length.
            List<Id<ProjectId>> newList = new List<Id<ProjectId>>();
            foreach ( Id<ProjectId> projectId in list )
            {
                if (!newList.Contains( projectId ))
                {
                    newList.Add( projectId );
                }
            }
            return newList;
        }

        //================================================================================================================//

        #endregion // Methods

        //============================================================================================================//

        #region Public Methods

        public void Reset()
        {
            // Same as Clear: DiscoveredProjects is kept and nothing is saved.
            Clear();
        }

        //------------------------------------------------------------------------------------------------------------//

        /// <summary>
        /// Adds a speciifc ProjectId to an a list of project ids
        /// </summary>
        /// <param name="list">List. - to add it to</param>
        /// <param name="projectMetadata">Project metadata.- containing the projectId to add</param>
        public void AddProject
        (
            ref IdList<ProjectId> list
            ,ProjectMetadata projectMetadata
        )
        {
            DBug.Log( projectMetadata.GetId().ToString()
                      ,"Prirevo.ProjectUtil.ProjectIndex::AddProject"
                      ,VerbosityLevel.DEBUG );
            // Visibility is checked first, because it decides both whether a new ID is added and
            // whether an existing one is removed.
            bool _isVisible = GetProjectIsVisibleToUser( projectMetadata );

            // An ID already in this list is never added again. If the project has become
            // invisible, it is removed from every list, not only this one, and no added event is
            // raised.
            if ( list.Contains( projectMetadata.GetId() ) )
            {
                if ( !_isVisible )
                {
                    RemoveProject( projectMetadata.GetId() );
                }
                return;
            }

            // A new ID for a project the user cannot see is dropped without any event.
            if ( !_isVisible )
            {
                return;
            }

            list.Add( projectMetadata.GetId() );
            // Saves after every single addition, so a refresh writes the file once per new
            // project.
            SaveIndex();

            if ( OnProjectAddedDelegate != null )
            {
                OnProjectAddedDelegate( projectMetadata );
            }
        }

        //------------------------------------------------------------------------------------------------------------//

        public void DiscoverProject( ProjectMetadata projectMetadata )
        {
            // AddProject already saves when it adds an ID. This second save also runs when the ID
            // was skipped.
            AddProject( ref DiscoveredProjects, projectMetadata );
            SaveIndex();
        }

        //------------------------------------------------------------------------------------------------------------//

        /// <summary>
        /// Removes a project from the index
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        public void RemoveProject
        (
            Id<ProjectId> projectId
        )
        {
            DBug.Log( projectId.ToString()
                      , "Prirevo.ProjectUtil.ProjectIndex::RemoveProject"
                      ,VerbosityLevel.DEBUG );
            // Each list is checked in turn without stopping early, so the ID leaves every list
            // that holds it, and the flag records whether any did.
            bool projectRemoved = false;
            if ( RemoveProjectFromList( ref OwnedProjects, projectId ) )
            {
                projectRemoved = true;
            }

            if ( RemoveProjectFromList( ref LeaderRequestProjects, projectId ) )
            {
                projectRemoved = true;
            }

            // Every group's list is searched, because the same project can belong to several
            // groups.
            foreach ( KeyValuePair<Id<GroupId>, IdList<ProjectId>> kvp in GroupProjects )
            {
                IdList<ProjectId> _list = kvp.Value;
                if ( RemoveProjectFromList( ref _list, projectId ) )
                {
                    projectRemoved = true;
                }
            }

            if ( RemoveProjectFromList( ref AccountSpecificProjects, projectId ) )
            {
                projectRemoved = true;
            }

            if ( RemoveProjectFromList( ref DiscoveredProjects, projectId ) )
            {
                projectRemoved = true;
            }

            // No removed event when no list held the ID. In both cases the file is not saved here.
            if ( !projectRemoved )
            {
                DBug.Log( "No Projects removed"
                          ,"Prirevo.ProjectUtil.ProjectIndex::RemoveProject"
                          ,VerbosityLevel.DEBUG );
                return;
            }

            if ( OnProjectRemovedDelegate != null )
            {
                OnProjectRemovedDelegate( projectId );
            }
            DBug.Log( "Done"
                      ,"Prirevo.ProjectUtil.ProjectIndex::RemoveProject"
                      ,VerbosityLevel.DEBUG );
        }

        //------------------------------------------------------------------------------------------------------------//

        public IEnumerator SyncIndex()
        {
            // Public entry point for a full refresh, so outside callers can wait on it with yield
            // return.
            yield return StartCoroutine( RefreshIndex() );
        }

        //------------------------------------------------------------------------------------------------------------//

        public IEnumerator DiscoverAllAccessibleProjects()
        {
            DBug.Log( "", "Prirevo.ProjectUtil.ProjectIndex::DiscoverAllAccessibleProjects"
                      ,VerbosityLevel.DEBUG );

            // Returns before any request when SetUp has not run.
            if ( !IsSetUp )
            {
                DBug.Log( "Please call SetUp first"
                          , "Prirevo.ProjectUtil.ProjectIndex::ProjectIndex"
                          ,VerbosityLevel.ERROR );
                yield break;
            }

            CallbackData<string> callback = new CallbackData<string>();
            // The account argument is -1 and there are no project IDs or search text, so the
            // request carries no account or group filter.
            yield return StartCoroutine
            (
                Project.FindProjects
                (
                    callback.SetData
                    ,-1
                    ,null   // the project ids
                    ,""   // search query
                    ,ProjectLifecycleStatus.Unknown
                    ,true  // show current, without private
                    ,true  // show current, with private - defaults to show members
                )
            );
            JSONNode receivedProjects = JSONNode.Parse( callback.GetData() );

            // Results pass through AddProject, so only visible projects are added and IDs already
            // listed are skipped.
            AddReceivedProjectsToList( ref DiscoveredProjects, receivedProjects );
            SaveIndex();
        }

        //------------------------------------------------------------------------------------------------------------//

        public bool CheckProjectIsAccessible
        (
            Id<ProjectId> id
        )
        {
            // Checks the lists one by one and returns at the first match. AccountSpecificProjects
            // is not consulted, since it only repeats the other three account lists.
            if ( DiscoveredProjects.Contains( id ) )
            {
                return true;
            }
            if ( OwnedProjects.Contains( id ) )
            {
                return true;
            }
            if ( LeaderRequestProjects.Contains( id ) )
            {
                return true;
            }
            foreach ( KeyValuePair<Id<GroupId>, IdList<ProjectId>> group in GroupProjects )
            {
                if ( group.Value.Contains( id ) )
                {
                    return true;
                }
            }
            return false;
        }

        //------------------------------------------------------------------------------------------------------------//

        public bool GetUserCanAccessProjectUpdate( IProjectMetadata metadata )
        {
            // Only ownership or the admin check grants update access. Group membership and leader
            // requests do not.
            if ( OwnedProjects.Contains( metadata.GetId() ) )
            {
                return true;
            }
            // Reached only for projects the user does not own. Without logged-in account details,
            // access is denied.
            if ( Account.GetLoggedInAccountDetails() != null && Account.GetLoggedInAccountDetails().GetIsAdmin( false ) )
            {
                return true;
            }

            return false;
        }

        //------------------------------------------------------------------------------------------------------------//

        public bool GetUserCanAccessProjectApproval( IProjectMetadata metadata )
        {
            // A project without an approval version is refused before any ownership or admin
            // check.
            if ( !metadata.GetHasVersion_Approval() )
            {
                return false;
            }

            if ( OwnedProjects.Contains( metadata.GetId() ) )
            {
                return true;
            }
            // A pending leader request, whether for approval or for sharing, is enough to grant
            // approval access.
            if ( LeaderRequestProjects.Contains( metadata.GetId() ) )
            {
                return true;
            }
            if ( Account.GetLoggedInAccountDetails() != null && Account.GetLoggedInAccountDetails().GetIsAdmin( false ) )
            {
                return true;
            }

            return false;
        }

        //------------------------------------------------------------------------------------------------------------//

        public List<Id<ProjectId>> GetAllAccessibleProjects()
        {
            // Concatenates the combined account list and the discovered list without removing
            // duplicates. For example, an owned project that was also discovered appears twice.
            List<Id<ProjectId>> returnVal = new List<Id<ProjectId>>();
            returnVal.AddRange( AccountSpecificProjects );
            returnVal.AddRange( DiscoveredProjects );
            return returnVal;
        }

        //------------------------------------------------------------------------------------------------------------//

        public bool GetProjectIsVisibleToUser( ProjectMetadata projectMetadata )
        {
            // An active subscription makes a project visible to anyone, even without a login.
            if ( projectMetadata.GetSubscriptionIsActive() )
            {
                return true;
            }
            // Checked before the account details are used in the owner comparison below.
            if ( !Account.GetIsLoggedIn() )
            {
                return false;
            }
            // Without an active subscription, only the logged-in owner can see the project.
            if ( projectMetadata.GetOwnerId() == Account.GetLoggedInAccountDetails().GetId() )
            {
                return true;
            }

            return false;
        }

        //================================================================================================================//

        #endregion // Public Methods
    }
}
