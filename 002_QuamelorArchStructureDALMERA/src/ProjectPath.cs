/*
 * Builds the path strings for cache index files, upload areas, shared resources and per-project
 * files. Each piece is a method that returns a segment beginning with "/", and the overloads join
 * segments by plain concatenation; for example, GetProject("42", Live) + GetTracker() gives
 * "/Projects/42/AR/Live/tracker.wtc". No method adds a base location, except
 * GetManufacturingServicePaths, which takes a pathRoot to put in front.
 * ProjectPath.GetRootProjects and CachePath.GetRoot call Key.CheckUnlocked before returning, while
 * UploadPath and ResourcePath never call it.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.ArchStructureDALMERA
{
	/// <summary>
	/// Names of index files. Only GetRoot and GetProjectsIndex_Full include a directory; the others
	/// are bare file segments for the caller to append.
	/// </summary>
	public class CachePath
	{
        #region Private
        /// <summary>
        /// Protected, so only CachePath and its subclasses reach "/Databases"; Key.CheckUnlocked
        /// runs first on each request.
        /// </summary>
        protected static string GetRoot()
        {
            Key.CheckUnlocked();
            return "/Databases";
        }
        public static string GetCacheIndex()
        {
            return "/Cache.index";
        }

        public static string GetProjectsIndex_Relative()
        {
            return "/Projects.index";
        }
        /// <summary>
        /// This goes through ProjectPath.GetRootProjects, so it also triggers Key.CheckUnlocked.
        /// </summary>
        public static string GetProjectsIndex_Full()
        {
            // The relative part already starts with "/", so it is appended directly:
            // "/Projects/Projects.index".
            return ProjectPath.GetRootProjects() + GetProjectsIndex_Relative();
        }

        public static string GetDirectoryIndex()
        {
            return "/Directory.index";
        }
		#endregion Private
	}

    /// <summary>
    /// Upload-area paths. GetProject gives a project's upload folder, and the other segments are
    /// appended to it; for example, GetProject("42") + GetInUploadOfModel() is
    /// "/Upload/AR/42/model/model.fbx".
    /// </summary>
    public class UploadPath
    {
        #region Public
        public static string GetRootProjects()
        {
            return "/Upload/AR";
        }

        /// <summary>
        /// Unlike ProjectPath.GetProject, this has no version or AR level and no key check: "42"
        /// gives "/Upload/AR/42".
        /// </summary>
        public static string GetProject(string projectID)
        {
            return GetRootProjects() + "/" + projectID;
        }

        public static string GetInUploadOfModel()
        {
            return "/model/model.fbx";
        }

        public static string GetInUploadOfDataJSON()
        {
            return "/data.json";
        }

        public static string GetInUploadOfTextureDirectory()
        {
            return "/materials";
        }

        public static string GetInUploadOfData()
        {
            return "/data";
        }

        [System.Obsolete("DEPRECATED: Will soon be replaced by GetConversionReady and GetBundlingReady")]
        public static string GetUploadReady()
        {
            return "/upload.ready";
        }

        public static string GetConversionReady()
        {
            return "/conversion.ready";
        }
        public static string GetBundlingReady()
        {
            return "/bundling.ready";
        }
        #endregion Public
    }

    /// <summary>
    /// Shared resource paths under "/Resources" that are not tied to a project.
    /// </summary>
    public class ResourcePath
	{
        #region Public
		public static string GetResources()
		{
            return "/Resources";
        }

        public static string GetFeatureIndex()
        {
            // Gives "/Resources/AR/FeatureIndex.json".
            return GetResources() + "/AR/FeatureIndex.json";
        }

        /// <summary>
        /// The platform directory sits between AR and features, so each platform has its own path:
        /// "/Resources/AR/&lt;platform dir&gt;/features".
        /// </summary>
        public static string GetFeatureBundle()
        {
            return GetResources() + "/AR/" + Platform.GetDirectoryName( true ) + "/features";
        }
		#endregion Public
	}

	/// <summary>
	/// The per-project layout. "/Projects/{id}" holds an "/AR/{version}" tree with models, images,
	/// databases and manufacturing files, plus an "/AN" tree that all versions share, holding
	/// metadata and microsites.
	/// </summary>
	public class ProjectPath
	{
        #region Private
		/// <summary>
		/// Each ProjectPath method that takes a project id or projectData reaches this method, so
		/// each such call runs Key.CheckUnlocked.
		/// </summary>
		public static string GetRootProjects()
		{
			Key.CheckUnlocked();
			return "/Projects";
		}


		/// <summary>
		/// Only the id is used here; the project's Version does not affect this level.
		/// </summary>
		public static string GetRootProject( ProjectInstanceMetadata projectData )
        {
            return GetRootProject( projectData.Id.ToString() );
		}

        public static string GetRootProject( string projectID )
        {
            return GetRootProjects() + "/" + projectID;
        }

        /// <summary>
        /// Maps a version to its folder. None, or any other unlisted value, logs a warning and
        /// yields "/UNKNOWN", so a path is still built, for example "/Projects/42/AR/UNKNOWN".
        /// </summary>
        protected static string GetVersion( ProjectVersionType version )
        {
            switch( version )
            {
                case ProjectVersionType.Live:
                {
					return "/Live";
                }
	            case ProjectVersionType.Approval:
	            {
		            return "/Approval";
	            }
	            case ProjectVersionType.Update:
	            {
		            return "/Update";
	            }
	            default:
                {
                    DBug.Log( "There is no data availlable for this version: " + version,
                              "Quamelor.ArchStructureDALMERA.ProjectPath::GetVersion", VerbosityLevel.Warnings, false );

                    return "/UNKNOWN";
                }
            }
        }


        public static string GetProject( string             projectID,
                                         ProjectVersionType version )
        {
            // For example, "42" with Approval gives "/Projects/42/AR/Approval".
            return GetRootProjects() + "/" + projectID + "/AR" + GetVersion( version );
        }
        public static string GetProject( ProjectInstanceMetadata projectData )
        {
            // Same as the string overload, but takes the id and Version from projectData.
            return GetRootProject( projectData ) + "/AR" + GetVersion( projectData.Version );
        }

        /// <summary>
        /// Path to the project settings specific to an Archtructure microsite.
        /// </summary>
		public static string GetProjectAN( ProjectInstanceMetadata projectData )
		{
            return GetRootProject( projectData ) + "/AN";
		}
        public static string GetProjectAN( string projectID )
        {
            return GetRootProject( projectID ) + "/AN";
        }

		public static string GetProjectMicrosites( Id<ProjectId> projectId )
        {
            // The id is turned into text first, so the result matches GetProjectAN for that id; if
            // the id prints as 42, this gives "/Projects/42/AN/Microsites".
            return GetProjectAN( projectId.ToString() ) + "/Microsites";
        }
		public static string GetProjectMicrositeRoot( Id<ProjectId> projectId, Id<MicrositeId> micrositeId )
		{
			return GetProjectMicrosites( projectId ) + "/" + micrositeId;
		}
		public static string GetProjectMicrositeWeb( Id<ProjectId> projectId, Id<MicrositeId> micrositeId, bool unzipSuffix = false )
        {
            // When unzipSuffix is set, the query "?unzip=true" follows "/Web"; project 42 and
            // microsite 7 give "/Projects/42/AN/Microsites/7/Web?unzip=true". Without it, the path
            // ends at "/Web".
            return GetProjectMicrositeRoot( projectId, micrositeId ) + "/Web" + ( unzipSuffix ? "?unzip=true" : "" );
        }

        public static string GetProjectMetadata()
        {
            return "/ProjectMetadata.json";
        }
        public static string GetProjectMetadata( string projectID )
        {
            // The metadata lives under AN, so all versions share it:
            // "/Projects/42/AN/ProjectMetadata.json".
            return GetProjectAN( projectID ) + GetProjectMetadata();
        }

        public static string GetProjectThumbnail()
        {
            return "/ProjectThumb.jpg";
        }
        /// <summary>
        /// Unlike the metadata, the thumbnail is kept per version: "42" with Live gives
        /// "/Projects/42/AR/Live/ProjectThumb.jpg".
        /// </summary>
        public static string ProjectThumbnail( string             projectID,
                                               ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetProjectThumbnail();
        }


        /// <summary>
        /// Normal and any unlisted value give "Img"; only Panorama gives "Pano". The result has no
        /// leading slash; GetImageDirectory adds it.
        /// </summary>
        public static string GetImagePathComponent( ImageType imageType )
        {
            switch( imageType )
            {
                case ImageType.Normal:
                    return "Img";
                case ImageType.Panorama:
                    return "Pano";
                default:
                    return "Img";
            }
        }

        public static string GetImageDirectory( ImageType imageType )
        {
			return "/" + GetImagePathComponent( imageType );;
        }
        /// <summary>
        /// For example, Panorama for "42" with Live gives "/Projects/42/AR/Live/Pano".
        /// </summary>
        public static string GetImageDirectory( ImageType         imageType,
                                         string             projectID,
                                         ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetImageDirectory( imageType );
        }

        public static string GetModelDatabase()
        {
            return "/ModelData.json";
        }
        public static string GetModelDatabase( string projectID,
                                               ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetModelDatabase();
        }

        public static string GetProjectDatabase()
        {
            return "/ProjectDatabase.json";
        }
        public static string GetProjectDatabase( string             projectID,
                                                 ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetProjectDatabase();
        }

        // DEPRECATED
        public static string GetProjectConfig()
        {
            // Both GetProjectConfig overloads forward to GetModelDatabase, so they resolve to
            // ModelData.json.
            return GetModelDatabase();
        }
        // DEPRECATED
        public static string GetProjectConfig( string projectID,
                                               ProjectVersionType version )
        {
            return GetModelDatabase( projectID, version );
        }


        /// <summary>
        /// Platform.SaveExtension("") is called before the segment is built. The segment itself is
        /// "/&lt;platform dir&gt;/model", using Platform.GetDirectoryName(true).
        /// </summary>
        public static string GetModel()
        {
			Platform.SaveExtension( "" );
            return "/" + Platform.GetDirectoryName( true ) + "/model";
        }
        public static string GetModel( string             projectID,
                                       ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetModel();
        }

        public static string GetModelThumbnailSuffix()
        {
            return "ModelThumb";
        }
        /// <summary>
        /// The id is padded to at least two digits: 3 gives "/ModelThumb03.jpg", 12 gives
        /// "/ModelThumb12.jpg", and 123 stays "/ModelThumb123.jpg".
        /// </summary>
        public static string GetModelThumbnail( int modelID )
        {
            return "/" + GetModelThumbnailSuffix() + modelID.ToString( "00" ) + ".jpg";
        }
        public static string GetModelThumbnail( string             projectID,
                                                ProjectVersionType version,
                                                int                modelID )
        {
            return GetProject( projectID, version ) + GetModelThumbnail( modelID );
        }

        public static string GetPreviewModel()
        {
            return "/PreviewModel.obj";
        }
        public static string GetPreviewModel( string             projectID,
                                              ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetPreviewModel();
        }
        /// <summary>
        /// Takes both the id and the Version from projectData.
        /// </summary>
        public static string GetPreviewModel( ProjectInstanceMetadata projectData )
        {
            return GetPreviewModel( projectData.Id.ToString(), projectData.Version );
        }

        /// <summary>
        /// The tracker, if trackerless mode is off.
        /// </summary>
        public static string GetTracker()
        {
            return "/tracker.wtc";
        }
        public static string GetTracker( string             projectID,
                                         ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetTracker();
        }

        public static string GetPopupDirectory()
        {
            return "/Pop";
        }
        public static string GetPopupDirectory( string             projectID,
                                                ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetPopupDirectory();
        }

        /// <summary>
        /// The GetNameOf* methods return names without a slash; their counterparts without "NameOf"
        /// add the leading "/".
        /// </summary>
        public static string GetNameOfUploadArchive()
        {
            return "UploadArchive";
        }
        public static string GetUploadArchive()
        {
            return "/" + GetNameOfUploadArchive();
        }
        /// <summary>
        /// For example, "42" with Live gives "/Projects/42/AR/Live/UploadArchive".
        /// </summary>
        public static string GetUploadArchive( string             projectID,
                                               ProjectVersionType version )
        {
            return GetProject( projectID, version ) + GetUploadArchive();
        }

        public static string GetNameOfUploadArchive_Model()
        {
            return "model";
        }
        public static string GetUploadArchive_Model()
        {
            return "/" + GetNameOfUploadArchive_Model();
        }
        /// <summary>
        /// This sits inside the upload archive: "/Projects/42/AR/Live/UploadArchive/model".
        /// </summary>
        public static string GetUploadArchive_Model( string projectID, ProjectVersionType version )
        {
            return GetUploadArchive( projectID, version ) + GetUploadArchive_Model();
        }


        public static string GetNameOfManufacturingService()
        {
            return "ManufacturingService";
        }
        public static string GetManufacturingService()
        {
            return "/" + GetNameOfManufacturingService();
        }
        /// <summary>
        /// The path is per version: project 42 with Live gives
        /// "/Projects/42/AR/Live/ManufacturingService".
        /// </summary>
        public static string GetManufacturingService( ProjectInstanceMetadata projectData )
        {
            return GetProject( projectData ) + GetManufacturingService();
        }

        public static string GetManufacturingService_Models()
        {
	        return "/Models";
        }
        public static string GetManufacturingService_Models( ProjectInstanceMetadata projectData )
        {
            return GetManufacturingService( projectData ) + GetManufacturingService_Models();
        }

        public static string GetManufacturingService_Plans()
        {
	        return "/Plans";
        }
        public static string GetManufacturingService_Plans( ProjectInstanceMetadata projectData )
        {
            return GetManufacturingService( projectData ) + GetManufacturingService_Plans();
        }

	    public static string GetManufacturingService_SitePlans()
	    {
		    return "/SitePlans";
	    }
	    public static string GetManufacturingService_SitePlans( ProjectInstanceMetadata projectData )
	    {
		    return GetManufacturingService( projectData ) + GetManufacturingService_SitePlans();
	    }

        /// <summary>
        /// Fills all five paths from one base. With pathRoot "C:/data" and project 42 Live,
        /// pathMain is "C:/data/Projects/42/AR/Live/ManufacturingService", and the others append
        /// "/Instructions.json", "/Models", "/Plans" and "/SitePlans" to it. pathRoot is used as
        /// given, so a trailing slash on it would give "//".
        /// </summary>
        public static void GetManufacturingServicePaths( ProjectInstanceMetadata projectData,
                                                         string                  pathRoot,
                                                         out string              pathMain,
                                                         out string              pathInstructions,
                                                         out string              pathModels,
                                                         out string              pathPlans,
                                                         out string              pathSitePlans )
        {
            pathMain         = pathRoot + GetManufacturingService( projectData );
            pathInstructions = pathMain + GetManufacturingServiceInstructions();
            pathModels       = pathMain + GetManufacturingService_Models();
            pathPlans        = pathMain + GetManufacturingService_Plans();
            pathSitePlans    = pathMain + GetManufacturingService_SitePlans();
        }

        public static string GetManufacturingServiceInstructions()
        {
            return "/Instructions.json";
        }
        public static string GetManufacturingServiceInstructions( ProjectInstanceMetadata projectData )
        {
            return GetManufacturingService( projectData ) + GetManufacturingServiceInstructions();
        }

        public static string GetManufacturingServiceIndex( ProjectInstanceMetadata projectData )
        {
            // The index file name is written out here rather than coming from a segment method:
            // ".../ManufacturingService/FileIndex.json".
            return GetManufacturingService( projectData ) + "/FileIndex.json";
        }


        public static string GetPlatformDirectory( string             projectID,
                                                   ProjectVersionType version,
                                                   RuntimePlatform    platform )
        {
            // Indexes Platform.PlatformDirectoryNames with the given platform, so a project can be
            // addressed for a target other than the one running.
            return GetProject( projectID, version ) + "/" + Platform.PlatformDirectoryNames[ platform ];
        }
        public static string GetPlatformDirectory( string             projectID,
                                                   ProjectVersionType version )
        {
            // Uses Application.platform, the platform this code is running on.
            return GetProject( projectID, version ) + "/" + Platform.PlatformDirectoryNames[ UnityEngine.Application.platform ];
        }


        public static string GetNameOfModelBundle()
        {
            return "model";
        }
        public static string GetModelBundle( ProjectInstanceMetadata projectData )
        {
            // Takes the id and Version from projectData and uses the running platform:
            // "/Projects/42/AR/Live/<platform dir>/model".
            return GetPlatformDirectory( projectData.Id.ToString(), projectData.Version ) + "/" + GetNameOfModelBundle();
        }
        public static string GetModelBundle( string             projectID,
                                             ProjectVersionType version,
                                             RuntimePlatform    platform )
        {
            return GetPlatformDirectory( projectID, version, platform ) + "/" + GetNameOfModelBundle();
        }
        public static string GetModelBundle( string             projectID,
                                             ProjectVersionType version )
        {
            return GetPlatformDirectory( projectID, version ) + "/" + GetNameOfModelBundle();
        }
        #endregion Private
	}
}
