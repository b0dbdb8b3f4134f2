/*
 * Runs project operations against the server as Unity coroutines: it fetches and searches project
 * metadata, moves single files, whole directories and the config between the server and a local
 * root, and syncs directories. Each coroutine builds a server path through ProjectPath. Local
 * paths are pathLocalRoot plus the same relative path, so the local tree mirrors the server
 * layout. The work is handed to AdminUtil.Data, DataUtil.DataSync or ProjectRequests, and each
 * nested coroutine is started through Settings.StartCoroutine. Results go back through SetString
 * and SetFloat callbacks instead of return values, so callers must run these enumerators as
 * coroutines and wait for the callback.
 */
using System.Collections;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Settings = Prirevo.Core;
using Debug = UnityEngine.Debug;

namespace Prirevo.ProjectUtil
{
    /// <summary>
    /// Every member is static, and the class keeps no state between calls.
    /// </summary>
    public class Project
    {
        /// <summary>
        /// Starts a filter object whose filter.name is an empty string, which FindProjects then
        /// overwrites and extends.
        /// </summary>
        protected static JSONNode GetProjectFilterEmpty()
        {
            JSONNode data = JSONNode.Empty();
            data["filter"]["name"] = "";
            return data;
        }

        protected static void ApplyFileIndex()
        {
        }

        /// <summary>
        /// Calls back only on success, so the caller sees a request error, an empty body or
        /// success:false as the callback never being called.
        /// </summary>
        public static IEnumerator GetProjectMetadata(SetString callback, long projectId, SetString progressCallback = null)
        {
            string DataString = "";

            var www = ProjectRequests.FindProject(projectId);
            yield return www.SendWebRequest();
            // DebugWebRequest is called before the error check, so it runs for failed requests as
            // well.
            Settings.DebugWebRequest(www, callback, true);
            if (!string.IsNullOrEmpty(www.error)) {
                yield break;
            }
            else {
                // The second argument is passed through to GetDownloadHandlerTextSafely together
                // with the download handler.
                DataString = Settings.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");
            }

            if (string.IsNullOrEmpty(DataString)) {
                yield break; //Just to be safe...
            }
            JSONNode data = JSONNode.Parse(DataString);
            
            Quamelor.BaseDALMERA.Development.DBug.Log(data.ToString(), "Prirevo.ProjectUtil.Project::GetProjectMetadata", Quamelor.BaseDALMERA.Development.VerbosityLevel.Extreme);

            // A response with no success field counts as success, and only an explicit false stops
            // the callback.
            if (data["success"] != null) {
                if (data["success"].AsBool == false) {
                    yield break;
                }
            }
            // Passes the raw response text rather than the parsed node, so each caller parses it
            // again.
            callback(DataString);
        }

        public static IEnumerator GetProjectMetadata(SetString callback, ProjectMetadata data)
        {
            // Returns the other overload's enumerator directly instead of yielding it, so it runs
            // only when the caller starts it; the id is cast from the metadata's typed id to long.
            return GetProjectMetadata(callback, (long)data.GetId());
        }

        public static IEnumerator DownloadProjectMetadata(Id<ProjectId> projectId, string pathLocalRoot, SetString callback = null, SetString progressCallback = null)
        {
            Quamelor.BaseDALMERA.Development.DBug.Log("", "Prirevo.ProjectUtil.Project::DownloadProjectMetadata", Quamelor.BaseDALMERA.Development.VerbosityLevel.Extreme);
            // CallbackData collects the string from GetProjectMetadata, because that coroutine
            // only reports through a callback, and GetHasData shows whether it was ever called.
            var metadataResult = new Quamelor.BaseDALMERA.Delegates.CallbackData<string>();
            yield return Settings.StartCoroutine(GetProjectMetadata(metadataResult.SetData, (long)projectId, progressCallback));
            if (!metadataResult.GetHasData())
            {
                if (callback != null)
                {
                    // Calls back with an empty string on failure, so the callback is still called
                    // and callers can tell failure from metadata by the empty value.
                    callback("");
                }
                yield break;
            }

            string pathRootAN = pathLocalRoot + ProjectPath.GetProjectAN(projectId.ToString());
            string pathConfig = ProjectPath.GetProjectMetadata(projectId.ToString());

            string pathConfigFull = pathLocalRoot + pathConfig;

            // Creates the local AN directory of the project when it is missing, before the
            // metadata file is written.
            if (!System.IO.Directory.Exists(pathRootAN))
            {
                System.IO.Directory.CreateDirectory(pathRootAN);
            }

            if (!System.IO.File.Exists(pathConfigFull))
            {
                System.IO.File.Create(pathConfigFull).Close();
            }

            // Overwrites any metadata file already stored locally with the fetched text.
            System.IO.File.WriteAllText(pathConfigFull, metadataResult.GetData());

            if (callback != null)
            {
                callback(metadataResult.GetData());
            }
            yield break;
        }

        public static IEnumerator FindProjects(
            SetString callback,
            long ownerId = -1,
            long[] groupIds = null,
            string name = "",
            ProjectLifecycleStatus status = ProjectLifecycleStatus.Unknown,
            bool paid = true,
            bool unpaid = true)
        {
            // Data stays empty and the callback is never called when the request fails.
            string Data = "";

            JSONNode filter = GetProjectFilterEmpty();
            if (ownerId != -1)
            {
                // The value -1 means no owner filter, so only a real owner id adds filter.ownerId.
                filter["filter"]["ownerId"] = ownerId;
            }

            if (groupIds != null)
            {
                for (int i = 0; i < groupIds.Length; i++)
                {
                    // Each group id is assigned through index -1 of filter.groups, once per entry
                    // in groupIds.
                    filter["filter"]["groups"][-1] = groupIds[i];
                }
            }

            // The name is always written, even when empty, and replaces the empty default from
            // GetProjectFilterEmpty.
            filter["filter"]["name"] = name;

            if (status != ProjectLifecycleStatus.Unknown)
            {
                filter["filter"]["status"] = status.ToString();
            }

            // Sets isPaid only when exactly one of paid and unpaid is true: paid=true with
            // unpaid=false sends true, paid=false with unpaid=true sends false, and equal values
            // leave the field out.
            if (paid && !unpaid)
            {
                filter["filter"]["isPaid"] = true;
            }
            else if (!paid && unpaid)
            {
                filter["filter"]["isPaid"] = false;
            }

            var paginationTag = "pagination";
            // Only one page is requested: 100 projects from offset 0, sorted by creation date with
            // the oldest first.
            filter[paginationTag]["offset"] = 0;
            filter[paginationTag]["limit"] = 100;
            filter[paginationTag]["sort"]["field"] = "creationDate";
            filter[paginationTag]["sort"]["order"] = "ASC";

            Quamelor.BaseDALMERA.Development.DBug.Log("Used Filters: " + filter.ToString(), "Prirevo.Project.FindProjects", Quamelor.BaseDALMERA.Development.VerbosityLevel.Full);
            // Logs only whether an app password is set, never its value.
            Quamelor.BaseDALMERA.Development.DBug.Log("Used AppPassword: " + (string.IsNullOrEmpty(Settings.GetAppPassword()) ? "<none>" : "<set>"), "Prirevo.Project.FindProjects", Quamelor.BaseDALMERA.Development.VerbosityLevel.Maximum);

            var www = ProjectRequests.FindProjects(filter.ToString());
            yield return www.SendWebRequest();
            Settings.DebugWebRequest(www, callback, true);

            if (string.IsNullOrEmpty(www.error)) {
                Data = Settings.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");
                // The response text is passed on without being parsed, and success:false is not
                // checked here, unlike in GetProjectMetadata.
                callback(Data);
            }
        }

        public static IEnumerator FindFiles(SetString callback, ProjectVersionType version, string pathInProject, string projectId, bool includeSubDir = false)
        {
            // The search root is the project folder for the chosen version with pathInProject
            // appended.
            yield return Settings.StartCoroutine(AdminUtil.Data.FindFiles(ProjectPath.GetProject(projectId, version) + pathInProject, includeSubDir, callback));
        }

        /// <summary>
        /// Uploads always go to the Update version of the project.
        /// </summary>
        public static IEnumerator UploadFile(string projectId, string pathInProject, byte[] fileData, bool isPublic = true, SetString callback = null, SetString progressCallback = null)
        {
            if (isPublic)
            {
                yield return Settings.StartCoroutine(AdminUtil.Data.UploadFile(ProjectPath.GetProject(projectId, ProjectVersionType.Update) + pathInProject, fileData, callback, progressCallback));
            }
            else
            {
                // Non-public uploads end at once without sending anything or calling the callback.
                yield break;
            }
        }

        public static IEnumerator UploadDirectory(string projectId, string pathInProject, string pathLocalRoot, bool recursive = false, bool replace = false, SetString callback = null, SetString progressCallback = null)
        {
            string directoryPath = ProjectPath.GetProject(projectId, ProjectVersionType.Update) + pathInProject;
            if (Settings.GetDebuggingEnabled() && !Settings.GetDebugOnlyErrors()) {
                Debug.LogWarning("Prirevo.ProjectUtil.Project::UploadDirectory: DirectoryPath: " + directoryPath);
            }
            yield return Settings.StartCoroutine(AdminUtil.Data.UploadDirectory(directoryPath, pathLocalRoot, recursive, replace, callback, progressCallback));
        }

        /// <summary>
        /// Saves first so that the file read by UploadProjectConfig already holds the raised
        /// Version.
        /// </summary>
        public static IEnumerator SaveAndUploadProjectConfig(string projectId, string pathLocalRoot, string dataString, bool isPublic = true, SetString callback = null)
        {
            string Data = SaveProjectConfigLocally(projectId, pathLocalRoot, dataString);
            yield return Settings.StartCoroutine(UploadProjectConfig(projectId, pathLocalRoot, isPublic));
            if (callback != null)
            {
                // The callback gets the saved local text and is called after the upload coroutine
                // ends; the upload's own result does not reach it.
                callback(Data);
            }
        }

        /// <summary>
        /// Returns the rewritten JSON so callers can use the saved text without reading the file
        /// back.
        /// </summary>
        public static string SaveProjectConfigLocally(string projectId, string pathLocalRoot, string dataString)
        {
            string pathConfigFolder = ProjectPath.GetProjectConfig(projectId, ProjectVersionType.Update);
            string pathConfigFull = pathLocalRoot + pathConfigFolder;

            if (!System.IO.File.Exists(pathConfigFull))
            {
                System.IO.File.Create(pathConfigFull).Close();
            }

            JSONNode dataJSON = JSONNode.Parse(dataString);
            // Raises Version by one on each save: a config with Version 3 is written with Version
            // 4, and saving it twice gives 5.
            dataJSON["Version"] = dataJSON["Version"].AsInt + 1; // A newly saved config is our new version

            string resultData = dataJSON.ToString();
            System.IO.File.WriteAllText(pathConfigFull, resultData);

            return resultData;
        }

        public static IEnumerator UploadProjectConfig(string projectId, string pathLocalRoot, bool isPublic = true, SetString callback = null, SetString progressCallback = null)
        {
            // The no-argument config path is the relative upload target inside the project, while
            // the next line reads the local copy through the project-specific Update path.
            string pathConfigFolder = ProjectPath.GetProjectConfig();
            // The local config must already exist, because File.ReadAllBytes throws when the file
            // is missing.
            byte[] fileData = System.IO.File.ReadAllBytes(pathLocalRoot + ProjectPath.GetProjectConfig(projectId, ProjectVersionType.Update));
            yield return Settings.StartCoroutine(UploadFile(projectId, pathConfigFolder, fileData, isPublic, callback, progressCallback));
        }

        public static IEnumerator DownloadFile(string pathInProject, string pathLocalRoot, string projectId, ProjectVersionType version, bool saveAsync, SetString  callback = null, SetString  progressTextCallback = null, SetFloat progressFloatCallback = null)
        {
            string pathProject = ProjectPath.GetProject(projectId, version);
            // The local target mirrors the server path below pathLocalRoot.
            yield return Settings.StartCoroutine(AdminUtil.Data.DownloadFile(pathProject + pathInProject, pathLocalRoot + pathProject + pathInProject, saveAsync, callback, progressFloatCallback));
        }

        public static IEnumerator DownloadProjectConfig(string pathLocalRoot, string projectId, ProjectVersionType version, SetString callback = null, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
        {
            string pathConfigFolder = ProjectPath.GetProjectConfig(projectId, version);
            // The config path is used directly as the server path and as the local path below
            // pathLocalRoot, and saving is never asynchronous.
            yield return Settings.StartCoroutine(AdminUtil.Data.DownloadFile(pathConfigFolder, pathLocalRoot + pathConfigFolder, false, callback, progressFloatCallback));
        }

        public static IEnumerator DownloadPreviewModel(string pathLocalRoot, string projectId, ProjectVersionType version, SetString callback = null, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
        {
            string pathConfigFolder = ProjectPath.GetPreviewModel(projectId, version);
            yield return Settings.StartCoroutine(AdminUtil.Data.DownloadFile(pathConfigFolder, pathLocalRoot + pathConfigFolder, false, callback, progressFloatCallback));
        }

        public static IEnumerator DownloadModel(string pathLocalRoot, string projectId, ProjectVersionType version, SetString callback = null, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
        {
            string pathConfigFolder = ProjectPath.GetModel(projectId, version);
            yield return Settings.StartCoroutine(AdminUtil.Data.DownloadFile(pathConfigFolder, pathLocalRoot + pathConfigFolder, false, callback, progressFloatCallback));
        }

        public static IEnumerator DownloadAllFiles(string pathLocalRoot, string projectId, ProjectVersionType version, SetString callback = null, bool downloadMinimum = true, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
        {
            string pathProject = ProjectPath.GetProject(projectId, version);

            // Downloads the whole project folder for the version, passing false where
            // DownloadDirectory passes its saveAsync argument.
            yield return Settings.StartCoroutine(AdminUtil.Data.DownloadDirectory(pathProject, pathLocalRoot + pathProject, false, true, callback, downloadMinimum, null, null, progressTextCallback, progressFloatCallback));
        }

        public static IEnumerator DownloadDirectory(string pathLocalRoot, string projectId, string pathInProject, ProjectVersionType version, bool saveAsync, SetString callback = null, bool downloadMinimum = false, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
        {
            string PathOfProject = ProjectPath.GetProject(projectId, version);
            string PathLocalFull = pathLocalRoot + PathOfProject;

            // These logs appear only when debugging is on and not limited to errors.
            if (Settings.GetDebuggingEnabled() && !Settings.GetDebugOnlyErrors()) {
                Debug.LogWarning("Prirevo.ProjectUtil.Project::DownloadDirectory: pathLocalRoot: " + pathLocalRoot);
            }
            if (Settings.GetDebuggingEnabled() && !Settings.GetDebugOnlyErrors()) {
                Debug.LogWarning("Prirevo.ProjectUtil.Project::DownloadDirectory: pathInProject: " + pathInProject);
            }
            if (Settings.GetDebuggingEnabled() && !Settings.GetDebugOnlyErrors()) {
                Debug.LogWarning("Prirevo.ProjectUtil.Project::DownloadDirectory: PathOfProject: " + PathOfProject);
            }
            if (Settings.GetDebuggingEnabled() && !Settings.GetDebugOnlyErrors()) {
                Debug.LogWarning("Prirevo.ProjectUtil.Project::DownloadDirectory: PathLocalFull: " + PathLocalFull);
            }
            // Downloads the project root folder for the version into the matching local folder.
            yield return Settings.StartCoroutine(AdminUtil.Data.DownloadDirectory(PathOfProject, PathLocalFull, saveAsync, true, callback, downloadMinimum, null, null, progressTextCallback, progressFloatCallback));
        }

        public static IEnumerator SyncDirectory(string pathLocalRoot, string projectId, ProjectVersionType version, bool saveAsync, string pathInProject = "", bool recursive = false, bool downloadMinimum = false, string excludedDirectories = null, string excludedFiles = null, SetString callback = null, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
        {
            // pathInProject narrows the sync to a subfolder of the project version.
            string pathOfProject = ProjectPath.GetProject(projectId, version) + pathInProject;

            yield return Settings.StartCoroutine(DataUtil.DataSync.SyncDirectory(pathOfProject, pathLocalRoot + pathOfProject, saveAsync, recursive, downloadMinimum, excludedDirectories, excludedFiles, callback, progressTextCallback, progressFloatCallback));
        }

        public static IEnumerator SyncDirectoryAN(string pathLocalRoot, string projectId, bool saveAsync, string excludedDirectories = null, string excludedFiles = null, SetString callback = null, SetString progressTextCallback = null, SetFloat progressFloatCallback = null)
        {
            string pathOfProject = ProjectPath.GetProjectAN(projectId);

            // The AN folder has no version, and the sync is always recursive with downloadMinimum
            // false.
            yield return Settings.StartCoroutine(DataUtil.DataSync.SyncDirectory(pathOfProject, pathLocalRoot + pathOfProject, saveAsync, true, false, excludedDirectories, excludedFiles, callback, progressTextCallback, progressFloatCallback));
        }

        public static IEnumerator SyncProjects(
            string pathLocalRoot, string[] projectIds, ProjectVersionType version,
            bool saveAsync, bool downloadMinimum = true, string excludedDirectories = null, string excludedFiles = null,
            SetString callbackDeleteProject = null,
            SetString callbackLoadProject = null,
            SetString callbackProjectComplete = null,
            SetFloat progressFloatCallback = null)
        {
            if (Settings.GetDebuggingEnabled() && !Settings.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.ProjectUtil.Project::SyncProjects");
            }
        
            // The parallel coroutines run on the world context object, so that object must be
            // active while the sync runs.
            MonoBehaviour context = Settings.GetWorldContextObject();
            ParallelCoroutine ParallelDownloading = new ParallelCoroutine(context);
            // SyncInstructions[i] belongs to projectIds[i], and the apply loop below depends on
            // that shared index; an empty array starts nothing and calls no callbacks.
            DataUtil.SyncInstructions[] SyncInstructions = new DataUtil.SyncInstructions[projectIds.Length];
            for (int id = 0; id < SyncInstructions.Length; id++)
            {
                string pathOfProject = ProjectPath.GetProject(projectIds[id], version);
                SyncInstructions[id] = new DataUtil.SyncInstructions();
                // Only instructions are gathered here, in parallel for all projects and always
                // recursive; no files are changed in this phase.
                ParallelDownloading.StartCoroutine(DataUtil.DataSync.GetSyncInstructions(SyncInstructions[id].SetData, pathOfProject, pathLocalRoot + pathOfProject, saveAsync, true, downloadMinimum, excludedDirectories, excludedFiles));
            }
            if (Settings.GetDebuggingEnabled() && !Settings.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.ProjectUtil.Project::SyncProjects: Waiting for FileIndexes");
            }
            // Every instruction set must be complete before any is applied, so the method waits
            // for all gathering coroutines to finish.
            yield return context.StartCoroutine(ParallelDownloading.WaitForAllCoroutines(0.1f, 0.2f));

            // Projects are applied one at a time in array order, each between its delete callback
            // and its complete callback.
            for (int i = 0; i < SyncInstructions.Length; i++)
            {
                if (Settings.GetDebuggingEnabled() && !Settings.GetDebugOnlyErrors()) {
                    Debug.LogWarning("Prirevo.ProjectUtil.Project::SyncProjects: " + SyncInstructions[i].PathServerRelative);
                }
                if (callbackDeleteProject != null)
                {
                    // Called before the project's instructions are applied, so the caller can
                    // release the project's loaded data before its files change.
                    callbackDeleteProject(projectIds[i]);
                }
                yield return Settings.StartCoroutine(DataUtil.DataSync.ApplySyncInstructions(SyncInstructions[i], null,
                    callbackLoadProject, progressFloatCallback));
                if (callbackProjectComplete != null)
                {
                    callbackProjectComplete(projectIds[i]);
                }
            }
        }

        /// <summary>
        /// Delete a File in a users Project 
        /// </summary>
        /// <param name="callback">callback(Data)</param>
        /// <param name="pathInProject">The path to the File to Delete not including the Projectfolder </param>
        /// <param name="projectId">Project id</param>
        /// <param name="version"> The version of the File to Delete</param>
        /// <returns></returns>
        public static IEnumerator DeleteFile(string pathInProject, string projectId, ProjectVersionType version, SetString callback = null)
        {
            // The file path is built like the other single-file calls: the versioned project
            // folder with pathInProject appended.
            yield return Settings.StartCoroutine(AdminUtil.Data.DeleteFile(ProjectPath.GetProject(projectId,version) + pathInProject, callback ));
        }
    }
}
