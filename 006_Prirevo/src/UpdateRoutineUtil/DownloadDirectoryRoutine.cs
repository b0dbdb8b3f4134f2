/*
 * Frame-polled counterpart of Data.DownloadDirectory with no exclusion filtering. Each valid Check
 * moves one stage further: wait for the FindFilesRoutine, parse the index and delete the local
 * folder, wait until the folder is gone, recreate it and create one DownloadFileRoutine per listed
 * file, then poll those until all are done, and finally defer to RunTimer. Only the Recursive flag
 * decides whether subfolders are followed.
 */
using System.Collections.Generic;
using System.IO;



using UnityEngine;



using Quamelor.BaseDALMERA.JSON;
using Prirevo.AdminUtil;



namespace Prirevo.UpdateRoutineUtil
{
    internal class DownloadDirectoryRoutine : UpdateRoutine
    {
        //Settings
        protected bool Recursive = false;
        protected bool RefreshAssetDatabase = false;

        //Subroutines
        protected FindFilesRoutine FindFiles;

        //IntegrityVariables
        protected bool DirectoryReset = false;

        //State / includes DirInfo
        protected JSONNode DirInfo = null;
        protected string PathServerRelative = "";//PathServerRelative;
        protected string PathLocalFull = ""; //PathLocalFull

        //Download
        protected bool FilesDownloaded = false;
        /// <summary>
        /// Routines still downloading; each one is removed once its Check returns true.
        /// </summary>
        protected List<DownloadFileRoutine> DownloadFiles = new List<DownloadFileRoutine>();

        
        
        public DownloadDirectoryRoutine(string pathServerRelative, string pathLocalFull, bool recursive = false, bool refreshAssetDatabase = false)
        {
            RoutineName = "DownloadDirectory";
            PathServerRelative = pathServerRelative;
            PathLocalFull = pathLocalFull;
            Recursive = recursive;
            RefreshAssetDatabase = refreshAssetDatabase;

            OnStart();
        }



        public override bool Check(float deltaTime)
        {
            if (CheckFrameValid(deltaTime))
            {
                // Once FindFiles reports done without an index, DirInfo stays null and the later
                // stages run anyway. OnDirectoryClean then schedules nothing, so the routine moves
                // straight to its timer with the local folder untouched.
                if (DirInfo == null && !FindFiles.GetIsDone())
                {
                    if (FindFiles.Check(deltaTime))
                    {
                        string jsonString = FindFiles.GetJSON();
                        if (!string.IsNullOrEmpty(jsonString))
                        {
                            // The old folder is deleted only after a usable index has arrived.
                            DirInfo = JSONNode.Parse(jsonString);
                            OnDirInfoLoaded();
                        }
                        else
                        {
                            Debug.LogWarning(FindFiles.GetMessage());
                        }
                    }
                }
                else
                {
                    if (!DirectoryReset)
                    {
                        // Downloads start only after the old folder has really disappeared; with no index, nothing was deleted.
                        if (DirInfo == null || !Directory.Exists(PathLocalFull))
                        {
                            OnDirectoryClean();
                            DirectoryReset = true;
                        }
                    }
                    else
                    {
                        if (!FilesDownloaded)
                        {
                            if (DownloadFiles.Count > 0)
                            {
                                // Iterating backwards lets RemoveAt drop a finished routine
                                // without skipping the next one; each pending routine is checked
                                // once per frame.
                                for (int i = DownloadFiles.Count - 1; i >= 0; i--)
                                {
                                    if (DownloadFiles[i].Check(deltaTime))
                                    {
                                        DownloadFiles.RemoveAt(i);
                                    }
                                }
                            }
                            else
                            {
                                // This branch is also reached when the index listed no files.
                                OnFilesDownloaded();
                                FilesDownloaded = true;
                            }
                        }
                        else
                        {
                            return RunTimer(deltaTime);
                        }
                    }
                }
            }
            
            return false;
        }



        //Events
        protected void OnStart()
        {
            // FindFilesRoutine sends its request in its constructor, so the listing starts when
            // this routine is created.
            FindFiles = new FindFilesRoutine(PathServerRelative, Recursive);
        }



        protected void OnDirInfoLoaded()
        {
            DeleteDirectory();
        }



        protected void OnDirectoryClean()
        {
            // The folder may already exist when no index arrived and nothing was deleted.
            if (!Directory.Exists(PathLocalFull))
            {
                Directory.CreateDirectory(PathLocalFull);
            }

            DownloadFilesFromDirectory(DirInfo, PathServerRelative, PathLocalFull);
        }



        protected void OnFilesDownloaded()
        {

        }



        //Actions
        protected void DeleteDirectory()
        {
            if (Directory.Exists(PathLocalFull))
            {
                Data.DeleteDirectoryWithContent(PathLocalFull);
            }
        }



        /// <summary>
        /// Applies the same single-segment name rule as Data.IsPlainEntryName.
        /// </summary>
        private static bool IsPlainEntryName(string name)
        {
            return !string.IsNullOrEmpty(name) && name != "." && name != ".." && name.IndexOfAny(new char[] { '/', '\\', Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar }) < 0;
        }



        protected void DownloadFilesFromDirectory(JSONNode dirNode, string pathServer, string pathLocal)
        {
            if (dirNode == null)
            {
                return;
            }

            if (dirNode.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < dirNode.Count; i++)
            {
                string Name = dirNode[i]["name"];

                if (!IsPlainEntryName(Name))
                {
                    continue;
                }

                string PathServerNew = pathServer + "/" + Name;
                string PathLocalNew = pathLocal + "/" + Name;

                // For example, a "d" entry "tex" holding "a.png" under "/Resources" maps to
                // "/Resources/tex/a.png" and PathLocalFull + "/tex/a.png". Every
                // DownloadFileRoutine sends its request when built, so all files download at the
                // same time.
                switch ((string)dirNode[i]["type"])
                {
                    case "f":
                        {
                            DownloadFiles.Add(new DownloadFileRoutine(PathServerNew, PathLocalNew));
                            
                            break;
                        }

                    case "d":
                        {
                            if (Recursive)
                            {
                                DownloadFilesFromDirectory(dirNode[i]["children"], PathServerNew, PathLocalNew);
                            }

                            break;
                        }
                }
            }
        }
    }
}
