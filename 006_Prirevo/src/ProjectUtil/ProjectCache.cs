/*
 * Keeps a dictionary of per-project directory objects that mirrors the numerically named folders
 * under a cache root, and downloads project data into them through coroutines. SetUp must run
 * first: it sets the paths, subscribes to the project index's added and removed events and
 * rebuilds the dictionary from disk. Index events, Load and Reset all go through
 * AddProjectDirectory and DeleteProject, which change the dictionary and raise the added and
 * removed delegates. The Sync and Backup coroutines only choose a download state and version and
 * hand them to Load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;

using Quamelor.ArchStructureDALMERA;

namespace Prirevo.ProjectUtil
{
	public class ProjectCache : MonoBehaviour
	{
		private static ProjectCache _inst;

		// reference to the local index
		protected ProjectIndex ProjectIndex;

		protected string PathCache = "";
		protected string PathProjects = "";

		protected bool IsSetUp;

		IdDictionary< ProjectId, ProjectDirectory > Directories = new IdDictionary< ProjectId, ProjectDirectory >();

		public SetProjectId OnAddedProjectDelegate;
		public SetProjectId OnRemovedProjectDelegate;
		public SetProjectId OnSyncMetadataCompleteDelegate;


		/// <summary>
		/// Uses the cached field first, then searches the scene, and only then creates a new
		/// GameObject named after the type; a component created here has not had SetUp called on
		/// it.
		/// </summary>
		public static ProjectCache Instance
		{
			get	
			{
				if( _inst == null )
				{ _inst = GameObject.FindObjectOfType< ProjectCache >(); }
				if( _inst == null )
				{ _inst = new GameObject( typeof( ProjectCache ).ToString() ).AddComponent< ProjectCache >(); }
				return _inst; 
			}
		}

		/// <summary>
		/// Reads only the cached field, so this is false until Instance has been read, even if a
		/// ProjectCache already exists in the scene.
		/// </summary>
		public static bool GetHasInstance()
		{ return _inst != null; }


		public IdDictionary< ProjectId, ProjectDirectory > GetDirectories()
		{ return Directories; }

		public IdList< ProjectId > GetCachedProjects()
		{ return Directories.Keys; }

		public string GetPathCache()
		{ return PathCache; }

		/// <summary>
		/// The handlers are added with += on every call, so calling SetUp twice makes each index
		/// event reach them twice.
		/// </summary>
		public void SetUp( string pathCache, ProjectIndex projectIndex = null )
		{
			IsSetUp = true;

			PathCache = pathCache;
			// Plain string concatenation: no separator is inserted between the cache path and the
			// projects root.
			PathProjects = PathCache + ProjectPath.GetRootProjects();

			// Passing null falls back to the index singleton.
			ProjectIndex = projectIndex ?? ProjectIndex.Instance;

			ProjectIndex.OnProjectAddedDelegate += OnProjectAddedToIndex;
			ProjectIndex.OnProjectRemovedDelegate += OnProjectRemovedFromIndex;

			LoadDirectoriesFromFiles();
		}

		/// <summary>
		/// Unsubscribes so the index no longer calls into a destroyed component.
		/// </summary>
		void OnDestroy()
		{
			if( ProjectIndex != null )
			{
				ProjectIndex.OnProjectAddedDelegate -= OnProjectAddedToIndex;
				ProjectIndex.OnProjectRemovedDelegate -= OnProjectRemovedFromIndex;
			}
		}

		protected void OnProjectAddedToIndex( ProjectMetadata newMetadata )
		{ RefreshProjectMetadata( newMetadata ); }

		protected void OnProjectRemovedFromIndex( Id< ProjectId > removedProject )
		{ DeleteProject( removedProject ); }

		protected void Clear()
		{
			DBug.Log( "", "Prirevo.ProjectUtil.ProjectCache::Clear", VerbosityLevel.Verbose, false );
			Directories.Clear();
		}

		/// <summary>
		/// The removed delegate is raised even when the id was not in the dictionary.
		/// </summary>
		protected void DeleteProject( Id< ProjectId > projectId )
		{
			DBug.Log( projectId.ToString(), "Prirevo.ProjectUtil.ProjectCache::DeleteProject", VerbosityLevel.Verbose, false );
			if( Directories.ContainsKey( projectId ) )
			{
				Directories[ projectId ].ClearLocalData();
				Directories.Remove( projectId );
			}
			
			if( OnRemovedProjectDelegate != null )
			{ OnRemovedProjectDelegate( projectId ); }
		}

		/// <summary>
		/// Rebuilds the dictionary from disk: Clear empties only the dictionary, the projects root
		/// is created if missing, and each subfolder name must parse as a long, e.g. "42" becomes
		/// Id 42 while "temp" is skipped with a warning. Each project found raises the added
		/// delegate.
		/// </summary>
		protected void LoadDirectoriesFromFiles()
		{
			DBug.Log( "", "Prirevo.ProjectUtil.ProjectCache::LoadDirectoriesFromFiles", VerbosityLevel.Verbose, false );
			Clear();
			
			if( !Directory.Exists( PathProjects ) ) 
			{ Directory.CreateDirectory( PathProjects ); }
				
			foreach( string item in Directory.GetDirectories( PathProjects ) )
			{
				DBug.Log( item, "Prirevo.ProjectUtil.ProjectCache::LoadDirectoriesFromFiles", VerbosityLevel.Verbose, false );
				string folderName = Path.GetFileName( item );

				long id = -1;
				if (!long.TryParse(folderName, out id))
				{
					DBug.Log("Could not parse: " + folderName, "Prirevo.ProjectUtil.ProjectCache::LoadDirectoriesFromFiles", VerbosityLevel.Warning, false);
					continue;
				}

				Id<ProjectId> thisId = new Id<ProjectId>( id );
				AddProjectDirectory( thisId, true );
			}
		}

		/// <summary>
		/// A duplicate id returns at once with no event; passing sendEvent false lets the caller
		/// raise the added event itself once more work is done.
		/// </summary>
		protected void AddProjectDirectory( Id< ProjectId > projectId, bool sendEvent = true )
		{
			DBug.Log( projectId.ToString(), "Prirevo.ProjectUtil.ProjectCache::AddProjectDirectory", VerbosityLevel.Verbose, false ); 

			if( Directories.ContainsKey( projectId ) )
			{ return; }

			Directories.Add( projectId, ProjectDirectory.CreateInstance< ProjectDirectory >() );
			Directories[ projectId ].SetUp( this, PathCache, projectId );

			if( sendEvent && OnAddedProjectDelegate != null )
			{ OnAddedProjectDelegate( projectId ); }
		}

		/// <summary>
		/// For a new project the added event is raised only after the metadata is saved, so
		/// listeners can read it; a known project just gets its metadata overwritten with no event.
		/// </summary>
		protected void RefreshProjectMetadata( ProjectMetadata newMetadata )
		{
			DBug.Log( "", "Prirevo.ProjectUtil.ProjectCache::RefreshProjectMetadata", VerbosityLevel.Verbose, false ); 
			Id<ProjectId> projectId = newMetadata.GetId();
			if( !Directories.ContainsKey( projectId ) )
			{
				AddProjectDirectory( projectId, false );
				Directories[ projectId ].SaveProjectMetadata( newMetadata ); 

				if( OnAddedProjectDelegate != null )
				{ OnAddedProjectDelegate( projectId ); }
			}
			else
			{ Directories[ projectId ].SaveProjectMetadata( newMetadata ); }
		}

		/// <summary>
		/// Deletes each cached project, raising the removed delegate once per id, then empties the
		/// dictionary.
		/// </summary>
		public void Reset()
		{
			foreach( Id<ProjectId> projectId in Directories.Keys )
			{
				DeleteProject( projectId );
			}
			Clear();
		}

		/// <summary>
		/// download and load project files to local cache (overwriting, if existent already)
		/// </summary>
		public IEnumerator Load( ProjectDownloadState newState, Id< ProjectId > projectId, ProjectVersionType version, bool showLoadingScreen = true )
		{
			DBug.Log( projectId.ToString() + "_" + newState.ToString(), "Prirevo.ProjectUtil.ProjectCache::Load", VerbosityLevel.Verbose, false );

			if( showLoadingScreen )
			{
				BaseLoadingScreen.Instance.StartLoading( "aktualisiert", "unknown" );
				BaseLoadingScreen.Instance.AddPhase( "projekt" );
				BaseLoadingScreen.Instance.SetProgress( 0f );
			}

			// A project not yet in the cache gets a folder first; the added event is raised once
			// the download is done, so that listeners can read its metadata.
			bool isNew = !Directories.ContainsKey( projectId );
			if( isNew )
			{
				DBug.Log( "Add new Directory", "Prirevo.ProjectUtil.ProjectCache::Load", VerbosityLevel.Verbose, false );
				AddProjectDirectory( projectId, false );
			}

			// The loading screen's AddPhase and SetProgress are passed as callbacks even when
			// showLoadingScreen is false.
			yield return StartCoroutine( Directories[ projectId ].Load( newState, version, BaseLoadingScreen.Instance.AddPhase, BaseLoadingScreen.Instance.SetProgress ) );

			if( isNew && OnAddedProjectDelegate != null )
			{ OnAddedProjectDelegate( projectId ); }

			if( showLoadingScreen )
			{ BaseLoadingScreen.Instance.StopLoading( "unknown" ); }
		}

		/// <summary>
		/// Downloads Metadata from Server.
		/// </summary>
		public IEnumerator SyncMetaData( Id< ProjectId > projectId, bool showLoadingScreen = true )
		{
			DBug.Log( "", "Prirevo.ProjectUtil.ProjectCache::SyncMetaData", VerbosityLevel.Verbose, false );
			// Passes the enum's default as the version; the completion delegate fires only after
			// Load has finished.
			yield return StartCoroutine( Load( ProjectDownloadState.Metadata, projectId, default( ProjectVersionType ), showLoadingScreen ) );

			if( OnSyncMetadataCompleteDelegate != null )
			{ OnSyncMetadataCompleteDelegate( projectId ); }
		}

		/// <summary>
		/// Downloaded alle Files from Server.
		/// </summary>
		public IEnumerator SyncProject( Id< ProjectId > projectId, ProjectVersionType version )
		{
			// Devices reported as low end get the LowEnd download state, all others Default.
			yield return StartCoroutine( Load( DeviceCapabilities.Instance.GetLowEnd()? ProjectDownloadState.LowEnd : ProjectDownloadState.Default, projectId, version ) );
		}

		public IEnumerator SyncProjectPreview( Id< ProjectId > projectId, ProjectVersionType version )
		{
			yield return StartCoroutine( Load( ProjectDownloadState.Preview, projectId, version ) );
		}

		public IEnumerator SyncProjectForEditor( Id< ProjectId > projectId )
		{
			// The editor fetches the Update version using the Backup download state.
			yield return StartCoroutine( Load( ProjectDownloadState.Backup, projectId, ProjectVersionType.Update ) );
		}

		/// <summary>
		/// Downloaded alle Files from Server.
		/// </summary>
		public IEnumerator BackupProject( Id< ProjectId > projectId )
		{
			// backup last live version
			yield return StartCoroutine( Load( ProjectDownloadState.Backup, projectId, ProjectVersionType.Live ) );

			// backup last edit version
			yield return StartCoroutine( Load( ProjectDownloadState.Backup, projectId, ProjectVersionType.Update ) );
		}

		public bool GetHasLiveVersion( Id< ProjectId > projectId )
		{
			// True only if the Live version folder exists on disk under the cache path; it does
			// not consult the dictionary.
			return System.IO.Directory.Exists( PathCache + ProjectPath.GetProject( projectId.ToString(), ProjectVersionType.Live ) );
		}
	}
}
