/*
 * Coordinates a project's manufacturing hand-off through a scene singleton that is created on
 * first use. Sending saves instructions into the local cache, uploads the cached
 * manufacturing-service directory and the model files, then mails a notice to a fixed receiver.
 * Downloading empties the local cache folder, pulls the server directory back into it and
 * refreshes a saved file index, which the pending-task and new-file checks later read.
 * GetInstructions, ArchiveTask and MarkTaskComplete read instructions from the local cache, so a
 * send or download must run before them. The coroutine methods are run through StartCoroutine on
 * this component.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.VersionUtil;
using Quamelor.BaseDALMERA.Globalization;
using Quamelor.BaseDALMERA.Development;

namespace Prirevo.ProjectUtil
{
    public class ManufacturingService : MonoBehaviour
    {
        /// <summary>
        /// Each value maps to a cache subfolder in GetPathManufacturingService, and
        /// GetHasAnyNewFiles iterates every value, so a new member needs its own case there too.
        /// </summary>
        public enum FileCategory { Model, Plan, SitePlan }
        
        /// <summary>
        /// Recipient of the notice mail, and also the address of the reply link built inside that
        /// notice.
        /// </summary>
        private string ManufactureServiceReceiver = "app-services@manufacturing.example";

        private static ManufacturingService _inst;
        /// <summary>
        /// Uses a component already in the scene first; only if none exists does it create a
        /// GameObject named by the full type name, e.g. "Prirevo.ProjectUtil.ManufacturingService",
        /// so later reads return the same component.
        /// </summary>
        public static ManufacturingService Instance 
        { 
            get
            {
                if (!_inst) _inst = FindObjectOfType<ManufacturingService>();
                if (!_inst) _inst = new GameObject (typeof (ManufacturingService).ToString ()).AddComponent<ManufacturingService> ();

                return _inst;
            }
        }

        /// <summary>
        /// Reads only the cached field, so it is false until Instance has been read once, even if a
        /// component already sits in the scene; Unity's null comparison also makes it false after
        /// that object is destroyed.
        /// </summary>
        public static bool GetHasInstance()
            => _inst != null;

        /// <summary>
        /// The index is the project's index path appended to the cache root; DownloadFileIndex
        /// writes or deletes this file, and the other callers only test for it or read it.
        /// </summary>
        protected string GetPathFileIndex(ProjectInstanceMetadata projectData)
        {
            string index = ProjectPath.GetManufacturingServiceIndex(projectData);
            return PathsLocal.GetCACHE() + index;
        }

        public bool GetHasUploadedFiles(ProjectInstanceMetadata projectData)
        {
            // True only after a DownloadFileIndex run that succeeded; a failed lookup deletes the
            // file, so this turns false again.
            return File.Exists(GetPathFileIndex(projectData));
        }

        protected IEnumerator SendManufactureServiceNotice(ProjectInstanceMetadata projectData, ManufacturingInstructions instructions)
        {
            string identity = projectData.GetIdentity();

            // Builds a mail-editor link addressed back to the same receiver and embeds it in the
            // notice, so whoever takes the task can tell the others with one click.
            string mailCommandProceeding = Mail.GetMailEditorLink(
                subject: "ManufactureService: Task taken! (" + identity + ")",
                body: "I'll proces this Manufacturing Task.\n\nCheers\n",
                to: ManufactureServiceReceiver
            );

            string commands =
                "\nIf you process this manufacturing task, send a mail to the others. " +
                "That way they know that you handle it." +
                "\n \n" +
                "Click here:\n" +
                mailCommandProceeding +
                "\n"
                ;

            string mailSubject = "ManufactureService: New Upload! (" + identity + ")";
            // The project identity appears in both subject and body; the instructions are
            // serialized as JSON indented by 4 so they stay readable in the mail.
            string mailBody = "" +
                "New data for manufactoring has arrived!\n" +
                "\n" +
                "Kind Regards,\n" +
                "ArtisanBot\n" +
                "\n" +
                "\n" +
                "----------------------------------------------------------------------------\n" +
                "\n" +
                commands +
                "\n" +
                "\n" +
                "----------------------------------------------------------------------------\n" +
                "\n" +
                "Project: " + identity + "\n" +
                "\n" +
                "User:\n" +
                Prirevo.AccountUtil.Account.GetLoggedInAccountDetails().GetFullDescription() + "\n" +
                "\n" +
                "----------------------------------------------------------------------------\n" + 
                "\n" +
                "Here are his instructions. You can also find them in the files:\n" +
                instructions.ToJSON().ToString(4) +
                "\n"
            ;

            // Waits for the send to finish; nothing here checks whether the mail went out.
            yield return StartCoroutine(Mail.SendFromArchServices(
                to: ManufactureServiceReceiver,
                senderProjectName: AppVersion.WorldReference.GetAppName(),
                firstName: "Team",
                lastName: "Manufacturing",
                subject: mailSubject,
                body: mailBody,
                language: Language.English
            ));
        }

        protected IEnumerator UploadFiles(ProjectInstanceMetadata projectData, string pathDirModels)
        {
            CallbackValueJSON result = new CallbackValueJSON();

            // Uploads the whole manufacturing-service directory from the cache recursively,
            // replacing files already on the server; the callback result is filled but not
            // inspected.
            yield return StartCoroutine(Project.UploadDirectory(
                projectId: projectData.GetId().ToString(),
                pathInProject: ProjectPath.GetManufacturingService(),
                pathLocalRoot: PathsLocal.GetCACHE(),
                recursive: true,
                replace: true,
                callback: result.Callback
            ));

            // Also the model files
            ModelUpload.Instance.AddFiles(projectData, Directory.GetFiles(pathDirModels), true);
            // AddFiles must run before this upload, because it stages the model files, locked, in
            // the upload area that UploadModels sends.
            yield return StartCoroutine(ModelUpload.Instance.UploadModels(
                projectData: projectData
            ));
        }

        protected void ArchiveTask(ProjectInstanceMetadata projectData)
        {
            // The source is the current cache copy, and the instructions' UploadDate names the
            // archive subfolder, so each uploaded version gets its own folder under the shared
            // output root.
            string fromDir = PathsLocal.GetCACHE() + ProjectPath.GetManufacturingService(projectData);
            
            DateJSON date = GetInstructions(projectData).UploadDate;
            string dirName = FileHelper.DateToDirectoryName(date);
            string archiveDir = PathsLocalShared.GetOUT() + ProjectPath.GetManufacturingService(projectData);
            string toDir = archiveDir + "/" + dirName;

            // A folder that already exists for the same date is left untouched, so archiving the
            // same version twice never overwrites it; the file browser opens on the archive root
            // either way.
            if(!Directory.Exists(toDir))
            {
                FileHelper.CopyDirectory(fromDir, toDir);
            }
            else DBug.Log(message: "Version already in Archive");

            OpenInFileBrowser.Open(archiveDir);
        }

        public IEnumerator DownloadTask(ProjectInstanceMetadata projectData)
        {
            BaseLoadingScreen.Instance.StartLoading("sendet", "ManufacturingService::DownloadCurrentTask");
            BaseLoadingScreen.Instance.AddPhase("files");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF0ED");

            string basePath     = PathsLocal.GetCACHE ();
            // Emptying the local folder first means files removed on the server do not linger in
            // the cache after the download.
            FileHelper.EmptyDirectory(basePath + ProjectPath.GetManufacturingService(projectData));

            // Phase and progress callbacks feed the loading screen while the Update version of the
            // server directory is fetched into the cache root.
            yield return StartCoroutine(Project.DownloadDirectory(
                pathLocalRoot  : basePath,
                projectId      : projectData.GetId().ToString(),
                pathInProject  : ProjectPath.GetManufacturingService(),
                version        : ProjectVersionType.Update,
                saveAsync       : false,
                downloadMinimum : false, // <- include meta data
                callback: BaseLoadingScreen.Instance.AddPhase,
                progressFloatCallback: BaseLoadingScreen.Instance.SetProgress
            ));

            // Refreshes the saved index after the files, so both reflect the same server state.
            yield return StartCoroutine(DownloadFileIndex(projectData));

            BaseLoadingScreen.Instance.StopLoading("ManufacturingService::DownloadCurrentTask");
        }

        public IEnumerator DownloadToArchive(ProjectInstanceMetadata projectData)
        { BaseLoadingScreen.Instance.StartLoading("downloading", "ManufacturingService::DownloadToArchive");
            BaseLoadingScreen.Instance.AddPhase("files");

            // Yielding the enumerator runs DownloadTask as a nested coroutine, so archiving starts
            // only after the download and the index refresh are done; DownloadTask opens and
            // closes its own loading entry inside this one.
            yield return DownloadTask(projectData);
            ArchiveTask(projectData);

            BaseLoadingScreen.Instance.StopLoading("ManufacturingService::DownloadToArchive");
        }

        /// <summary>
        /// Does not store projectData
        /// </summary>
        public IEnumerator DownloadFileIndex(ProjectInstanceMetadata projectData)
        {
            CallbackValueJSON CallbackData = new CallbackValueJSON();

            // Lists the server's manufacturing-service files for the Update version; this response
            // JSON is what gets saved as the index.
            yield return StartCoroutine (Project.FindFiles (
                callback: CallbackData.Callback,
                version: ProjectVersionType.Update,
                pathInProject: ProjectPath.GetManufacturingService(),
                projectId: projectData.GetId().ToString()
            ));

            JSONNode result = CallbackData.GetData();

            bool receivedData = !JSONNode.IsNullOrEmpty(result);
            bool gotServerError = receivedData && !JSONNode.IsNullOrEmpty(result["www.error"]);
            bool failureIndication = receivedData && !JSONNode.IsNullOrEmpty(result["success"]) && !result["success"].AsBool;
            bool downloadFailure = !receivedData | gotServerError | failureIndication;
            
            string path = GetPathFileIndex(projectData);

            // On failure the old index is removed, so GetHasUploadedFiles reports no task instead
            // of a stale one.
            if(!downloadFailure)
            {
                result.SaveToFile(path); // Overwrite
            }
            else if(File.Exists(path))
            {
                File.Delete(path);
            }

            DBug.Log(result.ToString());
        }

        /// <summary>
        /// Sends all files plus the metadata to a special email receiver,
        /// to let him know that new stuff is there to work on.
        /// </summary>
        public IEnumerator SendTask(ProjectInstanceMetadata projectData, ManufacturingInstructions instructions)
        {
            BaseLoadingScreen.Instance.StartLoading("sendet", "ManufacturingService::SendTask");
            BaseLoadingScreen.Instance.AddPhase("files");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF0EE"); // Send

            // Resolves the cache locations of the instructions file and the models, plans and docs
            // folders; only the instructions path and models folder are used here.
            ProjectPath.GetManufacturingServicePaths (projectData, PathsLocal.GetCACHE (),
                out string inTempDir,
                out string pathInstructions,
                out string pathModelsDir,
                out string pathPlansDir,
                out string pathDocsDir
            );

            #region Write instructions
            // Status is set to Open and saved into the cache before the upload, so the uploaded
            // directory carries the updated instructions.
            instructions.SetProgressMessage(ManufacturingStatus.Open);
            instructions.SaveToFile(pathInstructions);
            #endregion


            // The upload runs before the mail, so recipients find the files already on the server.
            yield return StartCoroutine(UploadFiles(projectData, pathModelsDir));


            BaseLoadingScreen.Instance.AddPhase("mail to quamelor");
            yield return StartCoroutine(SendManufactureServiceNotice(projectData, instructions));

            

            BaseLoadingScreen.Instance.StopLoading("ManufacturingService::SendTask");
        }

        /// <summary>
        /// Marks the task as complete and releases the task even if the processing is not completed
        /// because the party made a mistake
        /// </summary>
        public IEnumerator MarkTaskComplete(ProjectInstanceMetadata projectData)
        {
            // We were removing here the instructions (build date is used as id), but this 
            // removes the advantage of an uptodate timestamp on the server

            Quamelor.ArchStructureDALMERA.ProjectPath.GetManufacturingServicePaths(
                projectData, 
                Quamelor.BaseDALMERA.PathsLocal.GetCACHE(),
                out string inTempDir,
                out string pathInstructions,
                out string pathModelsDir,
                out string pathPlansDir,
                out string pathDocsDir
            );

            // Each of the plans, models and docs folders is passed to UploadFile.CompleteDirectory
            // before the instructions are updated and everything is uploaded again.
            foreach(var path in new string[] { pathPlansDir, pathModelsDir, pathDocsDir})
            {
                UploadFile.CompleteDirectory(path);
            }

            {
                #region Write instructions
                // Instructions come from the cache; if none are there, GetInstructions returns a
                // fresh unparsed instance, and that is what gets marked Complete and saved.
                var instructions = GetInstructions(projectData);
                instructions.SetProgressMessage(ManufacturingStatus.Complete);
                instructions.SaveToFile(pathInstructions);
                #endregion

                // Uploads the cache directory again and mails the team, as SendTask does, but
                // without setting the status back to Open.
                yield return StartCoroutine(UploadFiles(projectData, pathModelsDir));
                yield return StartCoroutine(SendManufactureServiceNotice(projectData, instructions));
            }
        }

        public string GetPathManufacturingService(ProjectInstanceMetadata projectData, FileCategory category)
        {
            // Every path is the cache root plus the project's subfolder for that category.
            switch(category)
            {
                case FileCategory.Model:    
                    return PathsLocal.GetCACHE() + ProjectPath.GetManufacturingService_Models(projectData);

                case FileCategory.Plan:     
                    return PathsLocal.GetCACHE() + ProjectPath.GetManufacturingService_Plans(projectData);

                case FileCategory.SitePlan: 
                    return PathsLocal.GetCACHE() + ProjectPath.GetManufacturingService_SitePlans(projectData);

                default:
                    DBug.NOT_YET_IMPLEMENTED();
                    return "";
            }
        }

        public ManufacturingInstructions GetInstructions(ProjectInstanceMetadata projectData)
        {
            // Always returns a new instance, never null; when the cache file is missing it logs an
            // error and returns that instance unparsed.
            var instructions = ScriptableObject.CreateInstance<ManufacturingInstructions>();

            string path = PathsLocal.GetCACHE() + ProjectPath.GetManufacturingServiceInstructions(projectData);

            if(!File.Exists(path))
            {
                DBug.Log(message: "No task instructions found in CACHE!", debugPriority: VerbosityLevel.Error);
                return instructions;
            }

            instructions.ParseJSON(File.ReadAllText(path));
            return instructions;
        }

        /// <summary>
        /// Is a task pending for the manufacturing service processing of the project
        /// </summary>
        public IEnumerator GetHasManufacturingTask(ProjectInstanceMetadata projectData, Delegates.SetBool callback)
        {
            yield return StartCoroutine(DownloadFileIndex(projectData));
            
            // Pending here means the index file exists after the refresh, i.e. the server lookup
            // succeeded; a null callback is skipped.
            bool result = GetHasUploadedFiles(projectData);

            if(callback != null)
                callback(result);

            DBug.Log("Done");
        }

        /// <summary>
        /// Scans the local cache folder for the category, subfolders included, not the server.
        /// </summary>
        public UploadFile[] GetFiles(ProjectInstanceMetadata projectData, FileCategory category)
            => UploadFile.FindFilesInDirectory(
                GetPathManufacturingService(projectData, category),
                includeSubdirectories: true
            );

        /// <summary>
        /// Stops at the first category with new files: with only new plans, Model gives false, Plan
        /// gives true, and SitePlan is never checked.
        /// </summary>
        public bool GetHasAnyNewFiles(ProjectInstanceMetadata projectData)
        {
            foreach(FileCategory category in EnumHelper.GetAllValues<FileCategory>())
                if(UploadFile.CheckHasNewFiles(GetFiles(projectData, category)))
                    return true;

            return false;
        }

        /// <summary>
        /// Unlike GetHasManufacturingTask, the callback reports whether the refreshed index
        /// mentions new files, not just whether the index exists.
        /// </summary>
        public IEnumerator RunCheckManufacturingTaskExists(ProjectInstanceMetadata projectData, Delegates.SetBool valueCallback)
        {
            // fetches the files beforehand
            yield return DownloadFileIndex(projectData);
            bool containsNewFiles = GetFileIndexContainsNewFiles(projectData);

            if(valueCallback != null) valueCallback(containsNewFiles);
        }

        protected bool GetFileIndexContainsNewFiles(ProjectInstanceMetadata projectData)
        {
            string path = GetPathFileIndex(projectData);

            if(!File.Exists(path)) return false;

            // A plain substring search over the raw JSON text: any ".new" anywhere, in a path or a
            // value, gives true; a missing index gives false.
            return File.ReadAllText(path).Contains(".new");
        }
	}
}
