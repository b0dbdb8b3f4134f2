/*
 * Server-wide admin coroutines for backing up, restoring and wiping projects. Backup asks
 * ProjectUtil.Project.FindProjects for the project list through a CallbackValueJSON, writes it as
 * ProjectIndex.json, and then mirrors the resources root and the projects root into same-named
 * subfolders using Data.DownloadDirectory. Restore runs only if that index file exists and then
 * calls Wipe. Wipe lists the projects again and deletes them one by one by id through
 * Project.DeleteProject.
 */
using System.Collections;
using System.IO;

using UnityEngine;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;

using Quamelor.ArchStructureDALMERA;



namespace Prirevo.AdminUtil
{
    public class Database
    {
        static private string GetPathProjectIndex()
        {
            return "/ProjectIndex.json";
        }



        static private string[] GetBackupDirectories()
        {
            // Resources are backed up first, then projects.
            return new string[] { ResourcePath.GetResources(), ProjectPath.GetRootProjects() };
        }



        static public IEnumerator Backup(string pathLocalFull, Delegates.SetString callback = null, Delegates.SetString progressCallback = null)
        {
            Directory.CreateDirectory(pathLocalFull);

            if (progressCallback != null)
            {
                progressCallback("generating project-index...");
            }
            
            CallbackValueJSON DownloadedJSON = new CallbackValueJSON();
            // The result arrives through DownloadedJSON.Callback and is read once the coroutine
            // has finished.
            yield return Core.StartCoroutine(ProjectUtil.Project.FindProjects(DownloadedJSON.Callback, -1L, null, "", default(ProjectLifecycleStatus), true, true));
            File.WriteAllText(pathLocalFull + GetPathProjectIndex(), DownloadedJSON.GetData().ToString());


            string[] DirectoriesToBackup = GetBackupDirectories();
            for (int i = 0; i < DirectoriesToBackup.Length; i++)
            {
                if (progressCallback != null)
                {
                    progressCallback("backing up " + DirectoriesToBackup[i] + "...");
                }
                
                // The local target is the backup root plus the server path. Each call deletes and
                // refills its own subfolder recursively, with no exclusions and synchronous
                // saving.
                yield return Core.StartCoroutine(Data.DownloadDirectory(DirectoriesToBackup[i], pathLocalFull + DirectoriesToBackup[i], false, true, null, false, null, null, progressCallback));
            }
            
            if (callback != null)
            {
                callback("backup complete");
            }
        }



        static public IEnumerator Restore(string pathLocalFull, Delegates.SetString callback, Delegates.SetString progressCallback)
        {
            // Without the index file, Restore ends silently and the callback is not called.
            if (!File.Exists(pathLocalFull + GetPathProjectIndex()))
            {
                yield break;
            }
            
            // Unlike Backup, this code does not check progressCallback for null, so it must be
            // supplied.
            progressCallback("deleting projects...");
            yield return Core.StartCoroutine(Wipe(callback, progressCallback));
        }



        static internal IEnumerator Wipe(Delegates.SetString callback, Delegates.SetString progressCallback)
        {

            if (progressCallback != null)
            {
                progressCallback("wiping server...");
            }
            
            CallbackValueJSON DownloadedJSON = new CallbackValueJSON();
            yield return Core.StartCoroutine(ProjectUtil.Project.FindProjects(DownloadedJSON.Callback, -1L, null, "", default(ProjectLifecycleStatus), true, true));
            yield return new WaitForSeconds(0.0f);

            if (DownloadedJSON == null)
            {
                callback("wiping aborted because no projects were found.");
                yield return new WaitForSeconds(5.0f);

                yield break;
            }
            
            progressCallback("deleting projects...");
            // The project array is read from the "data" key of the FindProjects result.
            JSONNode Projects = DownloadedJSON.GetData()["data"];

            UnityEngine.Debug.Log("0: " + Projects.ToString());

            for (int i = 0; i < Projects.Count; i++)
            {
                UnityEngine.Debug.Log("1: " + Projects[i].ToString());
                
                UnityEngine.Debug.Log("2: " + Projects[i]["id"].ToString());
                // Each deletion is awaited before the next one starts. The id node is converted to
                // a string, and progressCallback receives the result of DeleteProject.
                yield return Core.StartCoroutine(Project.DeleteProject(Projects[i]["id"], progressCallback));
            }
        }
    }
}
