/*
 * Builds absolute paths for cached files by prefixing the local cache root to relative paths from
 * CachePath, ProjectPath and ResourcePath. Manufacturing service paths start from the drop
 * directory instead. Awake sets the cache root and creates its directory if needed, so every cache
 * getter depends on an instance having woken first. The getters only build strings; none of them
 * checks that the file exists.
 */
#region Namespaces

using System.IO;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.VersionUtil;
using UnityEngine;

#endregion


/// <summary>
///     The LocalPathManager knows all the paths of all the files in the local app directory.
///     This includes downloaded assets and all kind of local data.
///     Files on this paths can be cached dat, assets that was downloaded
/// </summary>
public class LocalPathManager : MonoBehaviour
{
    #region Attributes

    private static LocalPathManager WorldReference;
    /// <summary>
    /// Root for every cache path. Until Awake sets it the value is null, and concatenating null
    /// yields only the relative part, so the result is a relative path and no error is raised.
    /// </summary>
    private static string LocalCache;

    #endregion

    #region Events

    private void Awake()
    {
        // There is no IsAwoken guard here, so each Awake reassigns the reference and reads the
        // cache root again.
        WorldReference = this;
        LocalCache = PathsLocal.GetCACHE();
        // Creating the root directory up front lets callers rely on it existing.
        if (!Directory.Exists(LocalCache))
        {
            Directory.CreateDirectory(LocalCache);
            Debug.Log("Cache Directory created");
        }
    }

    #endregion

    #region RootPaths

    public static string GetLocalCache()
    {
        return LocalCache;
    }

    #endregion

    #region CachePaths

    public static string GetCacheIndex()
    {
        return LocalCache + CachePath.GetCacheIndex();
    }

    #endregion

    #region ProjectPaths

    public static string GetProjectsIndex()
    {
        return LocalCache + CachePath.GetProjectsIndex_Relative();
    }

    public static string GetProject(string projID, ProjectVersionType version)
    {
        return LocalCache + ProjectPath.GetProject(projID, version);
    }

    #endregion

    #region ProjectInfo

    private static string GetActiveProjectId()
    {
        return string.Empty;
    }

    private static bool GetActiveProjectIsUpdate()
    {
        return false;
    }

    #endregion

    #region ProjectConfig

    public static string GetProjectThumbnail(string projectID, ProjectVersionType version)
    {
        return GetLocalCache() + ProjectPath.ProjectThumbnail(projectID, version);
    }

    public static string GetModelDatabase(string projectID, ProjectVersionType version)
    {
        // Each project-config getter passes the ID through FixProjID before building the path; the
        // thumbnail getter does not.
        projectID = FixProjID(projectID);
        return GetLocalCache() + ProjectPath.GetProjectConfig(projectID, version);
    }

    public static string GetModelBundle(string projectID, ProjectVersionType version)
    {
        projectID = FixProjID(projectID);
        // The bundle path also depends on Application.platform, so each platform resolves to its
        // own model bundle file.
        return GetLocalCache() + ProjectPath.GetModelBundle(projectID, version, Application.platform);
    }

    public static string GetModelThumbnail(int modelID, string projectID, ProjectVersionType version)
    {
        projectID = FixProjID(projectID);
        return GetLocalCache() + ProjectPath.GetModelThumbnail(projectID, version, modelID);
    }

    public static string GetTracker(string projectID, ProjectVersionType version)
    {
        projectID = FixProjID(projectID);
        return GetLocalCache() + ProjectPath.GetTracker(projectID, version);
    }

    public static string GetImage(string projectID, ProjectVersionType version)
    {
        projectID = FixProjID(projectID);
        // Normal images and panoramas share GetImageDirectory and differ only by the ImageType
        // passed.
        return GetLocalCache() + ProjectPath.GetImageDirectory(ImageType.Normal, projectID, version);
    }

    public static string GetPano(string projectID, ProjectVersionType version)
    {
        projectID = FixProjID(projectID);
        return GetLocalCache() + ProjectPath.GetImageDirectory(ImageType.Panorama, projectID, version);
    }

    public static string GetPopup(string projectID, ProjectVersionType version)
    {
        projectID = FixProjID(projectID);
        return GetLocalCache() + ProjectPath.GetPopupDirectory(projectID, version);
    }

    #endregion

    #region ResourcePaths

    public static string GetResources()
    {
        return GetLocalCache() + ResourcePath.GetResources();
    }

    public static string GetFeatureIndex()
    {
        return GetLocalCache() + ResourcePath.GetFeatureIndex();
    }

    public static string GetFeatureBundle()
    {
        return GetLocalCache() + ResourcePath.GetFeatureBundle();
    }

    #endregion

    #region ManufacturingServicePaths

    public static string GetManufacturingService(ProjectInstanceMetadata projectData)
    {
        // Rooted at the drop directory from PathsLocal rather than the cache, so these files live
        // outside LocalCache.
        return PathsLocal.GetDROP() + ProjectPath.GetManufacturingService(projectData);
    }

    public static string GetManufacturingServiceIndex(ProjectInstanceMetadata projectData)
    {
        // The file index is FileIndex.json directly inside the service directory.
        return GetManufacturingService(projectData) + "/FileIndex.json";
    }

    #endregion

    #region AccessHelpers

    /// <summary>
    /// Returns projID as passed in every case. For a null or empty ID it only calls
    /// GetActiveProjectId and logs an error if that call throws.
    /// </summary>
    private static string FixProjID(string projID)
    {
        if (string.IsNullOrEmpty(projID))
            try
            {
                var tmpID = GetActiveProjectId();
            }
            catch
            {
                Debug.LogError("LocalPathManager::FixProjID: ProjectId could not be fixed!\n" +
                               "No active Project found.\nPlease ensure that the Id is not empty.\n");
            }

        return projID;
    }

    #endregion
}
