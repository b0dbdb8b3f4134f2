/*
 * Static Unity coroutine helpers that move files between a server and the local disk. Each server
 * call builds a UnityWebRequest through DataUtil.DataRequests, yields on it, passes it to
 * Core.DebugWebRequest and disposes it; DownloadFile instead polls the request so it can report
 * progress. DownloadDirectory ties the rest together: FindFiles loads a JSON index into the shared
 * static fields, RemoveExcludedFiles prunes that index, the old local folder is deleted and
 * recreated, DownloadFilesFromDirectory starts one DownloadFile per listed file on a
 * ParallelCoroutine, and the pruned index is saved next to the files. Index entries carry "name",
 * "type" ("f" or "d") and, for directories, "children". Each FindFiles run overwrites the static
 * fields, so a caller has to read them as soon as its own run ends.
 */
using System;
using System.Collections;
using System.IO;

using UnityEngine;
using UnityEngine.Networking;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.ArchStructureDALMERA;



namespace Prirevo.AdminUtil
{
    public class Data
    {
        /// <summary>
        /// Parsed index from the latest FindFiles or OnReceiveMessage run, shared by every caller;
        /// null when the request failed or the text was empty.
        /// </summary>
        static private JSONNode DownloadedJSON;
        /// <summary>
        /// Raw index text from the same run, kept in a JSONNode through the implicit string
        /// conversions; it is reset to "" before each parse.
        /// </summary>
        static private JSONNode DownloadedJSONString;

        
        
        static private string GetPathProjectIndex()
        {
            return "/ProjectIndex.json";
        }



        static private void OnReceiveMessage(string message)
        {
            // Both fields are cleared first, so a null or empty message leaves the JSON null and
            // the text "".
            DownloadedJSONString = "";
            DownloadedJSON = null;
            if (!string.IsNullOrEmpty(message))
            {
                DownloadedJSONString = message;
                DownloadedJSON = JSONNode.Parse(DownloadedJSONString);
            }
        }


        /// <summary>
        /// Keeps an index name to a single path segment under its parent: empty names, "." and
        /// "..", and names holding a slash, backslash or any platform separator are rejected. For
        /// example, "model.obj" passes, while "a/b" and ".." are skipped by the callers.
        /// </summary>
        static private bool IsPlainEntryName(string name)
        {
            return !string.IsNullOrEmpty(name) && name != "." && name != ".." && name.IndexOfAny(new char[] { '/', '\\', Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar }) < 0;
        }


        static private IEnumerator WaitForDirDelete(string path)
        {
            // Checks every 0.1 seconds and finishes only once the path no longer exists.
            while (Directory.Exists(path))
            {
                yield return new WaitForSeconds(0.1f);
            }
        }



        static private void ApplyDirectoryIndex(string pathLocalFull, JSONNode localIndex)
        {

        }



        // Save/Delete local Files
        static public void SaveFileToDisk(string pathLocalFull, byte[] fileData, bool refreshAssetDatabase = false)
        {
            // Splits off the directory by cutting the file name and one separator from the end of
            // the absolute path. Relative input is resolved against the current directory. For
            // example, on Windows "C:/a/b/c.txt" becomes "C:\a\b\c.txt" (12 chars), the name
            // "c.txt" is 5 chars, and 12 - 5 - 1 = 6 gives "C:\a\b".
            string FullPath = System.IO.Path.GetFullPath(pathLocalFull);
            string FullPathFilename = System.IO.Path.GetFileName(FullPath);
            string PathLocal = FullPath.Substring(0, FullPath.Length - FullPathFilename.Length - 1);
            
            // The path details are logged only when debugging is on and not limited to errors.
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk");
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk: Saving to Dir: " + PathLocal);
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk: Saving to File: " + FullPath);
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk: Dir Exists: " + Directory.Exists(PathLocal));
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk: File Exists: " + File.Exists(FullPath));
            }

            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(PathLocal))
            {
                Directory.CreateDirectory(PathLocal);
            }
            
            if (!File.Exists(FullPath))
            {
                // The stream from File.Create is closed at once so that WriteAllBytes can open the
                // file.
                FileStream filestream = File.Create(FullPath);
                filestream.Close();
            }

            // Replaces the whole file content with fileData.
            File.WriteAllBytes(FullPath, fileData);
        }



        /// <summary>
        /// Same path split and folder creation as SaveFileToDisk, but the bytes are written through
        /// FileHelper.SaveBytes_Async. Nothing runs until the enumerator is driven as a coroutine.
        /// </summary>
        static public IEnumerator SaveFileToDisk_Async(string pathLocalFull, byte[] fileData)
        {
            string FullPath = System.IO.Path.GetFullPath(pathLocalFull);
            string FullPathFilename = System.IO.Path.GetFileName(FullPath);
            string PathLocal = FullPath.Substring(0, FullPath.Length - FullPathFilename.Length - 1);
            
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk_Async");
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk_Async: Saving to Dir: " + PathLocal);
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk_Async: Saving to File: " + FullPath);
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk_Async: Dir Exists: " + Directory.Exists(PathLocal));
                Debug.LogWarning("Prirevo.AdminData.SaveFileToDisk_Async: File Exists: " + File.Exists(FullPath));
            }

            if (!Directory.Exists(PathLocal))
            {
                Directory.CreateDirectory(PathLocal);
            }

            yield return FileHelper.SaveBytes_Async(FullPath, fileData, 5);
        }



        static public void DeleteDirectoryWithContent(string path)
        {
            // Subfolders are removed depth first, before the folder itself.
            // Directory.GetDirectories throws when path does not exist, so callers check for the
            // folder first.
            foreach (string subPath in Directory.GetDirectories(path))
            {
                DeleteDirectoryWithContent(subPath);
            }

            // On WebGL the folder is deleted only if it still exists. On other platforms a failed
            // delete with IOException or UnauthorizedAccessException is retried once if the folder
            // remains, and a second failure propagates to the caller.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            else
            {
                try
                {
                    Directory.Delete(path, true);
                }
                catch (IOException)
                {
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                    }
                }
            }
        }



        static public IEnumerator DeleteDirectoryWithContentAndWait(string path, Delegates.SetString progressCallback = null)
        {
            // A missing path finishes at once, without any progress message.
            if (Directory.Exists(path))
            {
                if (progressCallback != null)
                {
                    progressCallback("deleting old data...");
                }

                DeleteDirectoryWithContent(path);
                // The coroutine waits on Core until the folder is actually gone, so a caller can
                // safely recreate it afterwards.
                yield return Core.StartCoroutine(WaitForDirDelete(path));
            }
        }



        // Manage WWW Files
        static public IEnumerator FindFiles(string pathServerRelative, bool includeSubDir = false, Delegates.SetString callback = null)
        {
            // The listing is not returned; it lands in the static fields. The callback gets the
            // raw text only when that text is non-empty.
            UnityWebRequest www = DataUtil.DataRequests.FindFile(pathServerRelative, includeSubDir);

            yield return www.SendWebRequest();

            Core.DebugWebRequest(www, callback, true);

            // Clearing the fields before the result is checked means a failed request leaves
            // DownloadedJSON null, which DownloadDirectory treats as "stop".
            DownloadedJSONString = "";
            DownloadedJSON = null;

            if (string.IsNullOrEmpty(www.error))
            {
                DownloadedJSONString = Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");
                DownloadedJSON = JSONNode.Parse(DownloadedJSONString);
            }

            if (callback != null && !string.IsNullOrEmpty(DownloadedJSONString))
            {
                callback(DownloadedJSONString);
            }

            // The request is disposed only after its text has been copied out.
            www.Dispose();
        }



        static public IEnumerator UploadFile(string pathServerRelative, byte[] fileData, Delegates.SetString callback = null, Delegates.SetString progressCallback = null)
        {
            UnityWebRequest www = DataUtil.DataRequests.UploadFile(pathServerRelative, fileData);

            yield return www.SendWebRequest();

            // The flag returned by DebugWebRequest gates the callback, which receives the response
            // text only when the flag is true and a download handler exists.
            bool WasSuccessful = Core.DebugWebRequest(www, callback, true);

            if (callback != null && WasSuccessful && www.downloadHandler != null)
            {
                callback(Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none"));
            }

            www.Dispose();
        }



        static public IEnumerator UploadDirectory(string pathServerRelative, string pathLocalRoot, bool recursive, bool replace = false, Delegates.SetString callback = null, Delegates.SetString progressCallback = null)
        {
            // The server path doubles as a path under the local root. For example, on Linux the
            // root "/data/cache" with "/Resources" gives "/data/cache/Resources", so
            // pathServerRelative has to start with a separator.
            string PathLocalRoot = Path.GetFullPath(pathLocalRoot);
            string PathLocalFull = PathLocalRoot + pathServerRelative;

            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.AdminData::UploadDirectory: PathLocalRoot: " + PathLocalRoot);
            }

            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.AdminData::UploadDirectory: PathLocalFull: " + PathLocalFull);
            }

            // A missing local folder ends the upload quietly; the callback is never called, and a
            // warning appears only with debugging on.
            if (!Directory.Exists(PathLocalFull))
            {
                if (Core.GetDebuggingEnabled())
                {
                    Debug.LogWarning("AdminData::UploadDirectory: Could not find Path: " + PathLocalFull);
                }

                yield break;
            }

            if (replace)
            {
                // With replace set, the server copy is deleted first, and the upload starts only
                // after that request is done.
                yield return Core.StartCoroutine(DeleteFile(pathServerRelative, progressCallback));
            }


            string[] PathLocalFilesFull = Directory.GetFiles(PathLocalFull, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

            string[] PathFilesRelative = new string[PathLocalFilesFull.Length];
            // Each server path is the file path minus the root prefix, which keeps the leading
            // separator. For example, "/data/cache/Resources/a.png" becomes "/Resources/a.png".
            for (int i = 0; i < PathLocalFilesFull.Length; i++)
            {
                PathFilesRelative[i] = PathLocalFilesFull[i].Substring(PathLocalRoot.Length);
            }


            // Files upload one at a time, each awaited before the next.
            for (int i = 0; i < PathLocalFilesFull.Length; i++)
            {
                // A file that disappeared after the listing stops the whole upload, and the
                // completion callback is then skipped.
                if (!File.Exists(PathLocalFilesFull[i]))
                {
                    yield break;
                }

                if (progressCallback != null)
                {
                    progressCallback("uploading " + PathFilesRelative[i] + "...");
                }

                byte[] fileData = File.ReadAllBytes(PathLocalFilesFull[i]);
                yield return Core.StartCoroutine(UploadFile(PathFilesRelative[i], fileData));
            }
            
            if (callback != null)
            {
                callback("uploading directory complete");
            }
        }


        static public IEnumerator DownloadFile(string pathServerRelative, string pathLocalFull, bool saveAsync, Delegates.SetString callback = null, Delegates.SetFloat progressFloatCallback = null)
        {
            // The parent folder of the target file must exist before the request that names it is
            // sent.
            FileHelper.EnsureDirectoryExists(Path.GetDirectoryName(pathLocalFull));
            
            UnityWebRequest www = DataUtil.DataRequests.DownloadFile(pathServerRelative, pathLocalFull);

            // The request is not yielded on directly; instead it is polled once per frame so that
            // downloadProgress (0 to 1) can be reported while it runs.
            www.SendWebRequest();

            while (!www.isDone)
            {
                if (progressFloatCallback != null)
                {
                    progressFloatCallback(www.downloadProgress);
                }

                yield return null;
            }

            // The result is checked only after the loop sees isDone.
            Core.DebugWebRequest(www, callback, false);

            www.Dispose();
        }



        static public IEnumerator DeleteFile(string pathServerRelative, Delegates.SetString callback = null)
        {
            UnityWebRequest www = DataUtil.DataRequests.DeleteFile(pathServerRelative);

            yield return www.SendWebRequest();

            // As in UploadFile, the response text reaches the callback only when DebugWebRequest
            // returns true and a handler exists.
            bool WasSuccessful = Core.DebugWebRequest(www, callback, true);

            if (callback != null && WasSuccessful && www.downloadHandler != null)
            {
                callback(Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none"));
            }
            
            www.Dispose();
        }



        static public IEnumerator DownloadDirectory(string pathServerRelative, string pathLocalFull, bool saveAsync, bool recursive = false, Delegates.SetString callback = null, bool downloadMinimum = false, string excludedDirectories = null, string excludedFiles = null, Delegates.SetString progressTextCallback = null, Delegates.SetFloat progressFloatCallback = null)
        {
            if (progressTextCallback != null)
            {
                progressTextCallback("downloading index");
            }

            // The listing is requested with no callback, because its result is read from the
            // static fields right below.
            yield return Core.StartCoroutine(FindFiles(pathServerRelative, recursive));
            
            // The static fields are copied at once, before any other FindFiles run can overwrite
            // them.
            JSONNode DirInfo = DownloadedJSON;
            string DirInfoString = DownloadedJSONString;

            // A failed listing stops here, before anything is deleted, so the existing local copy
            // survives.
            if (DirInfo == null)
            {
                yield break;
            }

            // Pruning works on DirInfo in place. DirInfoString is a separate copy, so the callback
            // at the end still gets the full, unpruned server listing.
            RemoveExcludedFiles(DirInfo, recursive, downloadMinimum, excludedDirectories, excludedFiles);

            if (progressTextCallback != null)
            {
                progressTextCallback("deleting local data");
            }

            // The old local data is fully removed before the folder is recreated and filled.
            yield return Core.StartCoroutine(DeleteDirectoryWithContentAndWait(pathLocalFull, progressTextCallback));

            Directory.CreateDirectory(pathLocalFull);

            if (progressTextCallback != null)
            {
                progressTextCallback("downloading data");
            }

            ParallelCoroutine parallelCoroutine = new ParallelCoroutine(Core.GetWorldContextObject());
            // This call only schedules the downloads; they run in parallel, and the yield below
            // waits until all of them finish.
            DownloadFilesFromDirectory(parallelCoroutine, DirInfo, pathServerRelative, pathLocalFull, saveAsync, null, progressTextCallback, progressFloatCallback);
            yield return parallelCoroutine.WaitForAllCoroutines(0.1f, 0.2f);

            if (progressTextCallback != null)
            {
                progressTextCallback("saving index");
            }

            // The pruned index is saved only after every download has finished.
            DirInfo.SaveToFile(pathLocalFull + CachePath.GetDirectoryIndex());
            
            if (callback != null)
            {
                callback(DirInfoString);
            }
        }



        static public void DownloadFilesFromDirectory(ParallelCoroutine parallelCoroutine, JSONNode dirNode, string pathServer, string pathLocal, bool saveAsync, Delegates.SetString callback = null, Delegates.SetString progressTextCallback = null, Delegates.SetFloat progressFloatCallback = null)
        {
            // A null or empty node schedules nothing.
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

                // Entries with names that fail IsPlainEntryName are skipped along with all their
                // children.
                if (!IsPlainEntryName(Name))
                {
                    continue;
                }

                // Paths are joined with "/". For example, "/Resources" plus the folder "img" plus
                // the file "a.png" gives "/Resources/img/a.png" on the server, with the same tail
                // on the local side.
                string PathServerNew = pathServer + "/" + Name;
                string PathLocalNew = pathLocal + "/" + Name;
                
                // Files are started without waiting, and folders recurse through their "children";
                // any other type is ignored. There is no recursive flag here, since
                // RemoveExcludedFiles has already dropped folders when the listing is not
                // recursive.
                switch (GetDirectoryNodeType(dirNode[i]))
                {
                    case DirectoryNodeType.File:
                    {
                        if (progressTextCallback != null)
                        {
                            progressTextCallback("downloading " + Name + "...");
                        }
                        
                        parallelCoroutine.StartCoroutine(DownloadFile(PathServerNew, PathLocalNew, saveAsync, callback, progressFloatCallback));
                        
                        break;
                    }
                    
                    case DirectoryNodeType.Directory:
                    {
                        DownloadFilesFromDirectory(parallelCoroutine, dirNode[i]["children"], PathServerNew, PathLocalNew, saveAsync, callback, progressTextCallback, progressFloatCallback);
                        
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Deletes only the local files named in the index, going into subfolders; the folders
        /// themselves stay in place.
        /// </summary>
        static public IEnumerator DeleteFilesFromLocalDirectory(JSONNode dirNode, string pathLocal)
        {
            if (dirNode == null)
            {
                yield break;
            }

            if (dirNode.Count <= 0)
            {
                yield break;
            }

            for (int i = 0; i < dirNode.Count; i++)
            {
                string Name = dirNode[i]["name"];

                if (!IsPlainEntryName(Name))
                {
                    continue;
                }

                string PathLocalNew = pathLocal + "/" + Name;

                switch (GetDirectoryNodeType(dirNode[i]))
                {
                    case DirectoryNodeType.File:
                    {
                        // File.Delete raises no error for a listed file that is already absent.
                        File.Delete(PathLocalNew);

                        break;
                    }

                    case DirectoryNodeType.Directory:
                    {
                        // Each subfolder runs as a nested coroutine on Core and is awaited before
                        // the next entry.
                        yield return Core.StartCoroutine(DeleteFilesFromLocalDirectory(dirNode[i]["children"], PathLocalNew));

                        break;
                    }
                }
            }
        }



        static internal DirectoryNodeType GetDirectoryNodeType(JSONNode dirNode)
        {
            // "f" means file and "d" means directory; a missing or any other "type" value gives
            // Unknown.
            switch ((string)dirNode["type"])
            {
                case "f":
                    return DirectoryNodeType.File;

                case "d":
                    return DirectoryNodeType.Directory;

                default:
                    return DirectoryNodeType.Unknown;
            }
        }



        static public bool CheckFileIsIncluded(JSONNode dirNode, bool recursive = true, bool downloadMinimum = false, string excludedDirectories = null, string excludedFiles = null)
        {
            string Name = dirNode["name"];

            switch (GetDirectoryNodeType(dirNode))
            {
                case DirectoryNodeType.File:
                {
                    // This is a substring test on one string, not a list lookup. For example, with
                    // excludedFiles "readme.txt;notes.txt", both "notes.txt" and "me.txt" are
                    // excluded.
                    if (excludedFiles != null && excludedFiles.Contains(Name))
                    {
                        return false;
                    }

                    break;
                }

                case DirectoryNodeType.Directory:
                {
                    // Without recursion, every folder entry is excluded.
                    if (!recursive)
                    {
                        return false;
                    }

                    // In minimum mode, the upload archive folder, the manufacturing service folder
                    // and folders that fail the platform check are dropped.
                    if (downloadMinimum)
                    {
                        if (Name == ProjectPath.GetNameOfUploadArchive())
                        {
                            return false;
                        }

                        if (Name == ProjectPath.GetNameOfManufacturingService())
                        {
                            return false;
                        }

                        if (!Platform.CheckDirectoryCompatibility(Name, true))
                        {
                            return false;
                        }
                    }

                    // Folder names are matched by the same substring test as file names.
                    if (excludedDirectories != null && excludedDirectories.Contains(Name))
                    {
                        return false;
                    }

                    break;
                }

                default:
                    // Entries of unknown type are always excluded.
                    return false;
            }

            return true;
        }



        static public void RemoveExcludedFiles(JSONNode dirNode, bool recursive = true, bool downloadMinimum = false, string excludedDirectories = null, string excludedFiles = null)
        {
            // A null or empty node is left as it is.
            if (JSONNode.IsNullOrEmpty(dirNode))
            {
                return;
            }

            // Walking backwards means Remove(i) shifts only entries that have already been
            // checked.
            for (int i = dirNode.Count - 1; i >= 0; i--)
            {
                if (!CheckFileIsIncluded(dirNode[i], recursive, downloadMinimum, excludedDirectories, excludedFiles))
                {
                    dirNode.Remove(i);
                }
                else if (GetDirectoryNodeType(dirNode[i]) == DirectoryNodeType.Directory)
                {
                    // Children are pruned with recursive set to true, because a folder is kept
                    // only when recursion was already on.
                    RemoveExcludedFiles(dirNode[i]["children"], true, downloadMinimum, excludedDirectories, excludedFiles);
                }
            }
        }
    }
}
