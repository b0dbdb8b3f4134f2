/*
 * Runs one background job at a time for server and local file work, with its state held on a
 * single scene component. Every start method first calls TryStart to claim the busy flag and store
 * the caller's callback, then puts a new UpdateRoutine in Routine. A caller must then poll Check
 * with a time delta until it returns true. When the routine reports it is done, Check reads its
 * message, clears the state and passes the message to the callback. Reset aborts a job, and
 * RecoverFromReset attaches a new callback to a routine the component still holds. All static
 * members reach that shared state through StoredStats.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;

using Quamelor.BaseDALMERA.Delegates;
using Quamelor.ArchStructureDALMERA;

using Prirevo.DataUtil;

namespace Prirevo
{
    public class Bundler : MonoBehaviour
    {
        /// <summary>
        /// Backing field for the scene instance. It is read only through StoredStats, which fills
        /// it when it is needed.
        /// </summary>
        private static Bundler WorldReference;

        /// <summary>
        /// IsBusy and Routine together mark a running job, and Check treats either one set without
        /// the other as stale state.
        /// </summary>
        public bool IsBusy = false;
        public UpdateRoutineUtil.UpdateRoutine Routine = null;

        /// <summary>
        /// Receives the routine's GetMessage text once Check finds the routine done.
        /// </summary>
        public SetString Callback;

        #region Reference-Storage
        /// <summary>
        /// Returns the field by reference, so each static member reads and writes the same scene
        /// instance, which is looked up or created first when the field is null.
        /// </summary>
        private static ref Bundler StoredStats()
        {
            RefreshStorageLink(ref WorldReference);
            return ref WorldReference;
        }
        #endregion
        
        public static bool GetIsBusy()
        {
            return StoredStats().IsBusy;
        }

        /// <summary>
        /// Aborts any active routine and clears all three fields so the next TryStart succeeds; the
        /// stored callback is dropped without being called.
        /// </summary>
        public static void Reset()
        {
            if (StoredStats().Routine != null)
            {
                StoredStats().Routine.Abort();
            }

            StoredStats().Routine = null;
            StoredStats().Callback = null;
            StoredStats().IsBusy = false;
        }

        public static void RefreshStorageLink<T>(ref T worldReference) where T : Component
        {
            // The lookup runs only while the reference is null: it takes any component of T
            // already in the scene, or else makes a new GameObject named Storage_ plus the type
            // name, e.g. Storage_Bundler.
            if(worldReference == null)
            {
                worldReference = FindObjectOfType<T>();

                if(worldReference == null)
                {
                    GameObject go = new GameObject($"Storage_{typeof(T).Name}");
                    worldReference = go.AddComponent<T>();
                }
            }
        }

        /// <summary>
        /// Gate for every start method: it claims the busy flag and stores the callback, or logs a
        /// warning and refuses while a job runs. Callers set Routine right after a true result, so
        /// Check sees both markers set.
        /// </summary>
        private static bool TryStart(SetString callback)
        {
            if (!StoredStats().IsBusy)
            {
                if(Core.GetDebuggingEnabled())
                {
                    Debug.Log("Prirevo.Bundler: Routine started");
                }
                StoredStats().IsBusy = true;
                StoredStats().Callback = callback;
                return true;
            }
            Debug.LogWarning("Prirevo is already being contacted by Bundler!");
            return false;
        }

        /// <summary>
        /// Just starts the very Basic routine and checks nothing
        /// </summary>
        public static string Wait(SetString callback = null)
        {
            if (TryStart(callback))
            {
                if (Core.GetDebuggingEnabled())
                {
                    Debug.Log("Prirevo.Bundler: Wait started");
                }
                StoredStats().Routine = new UpdateRoutineUtil.WaitRoutine();
                return "Wait initiated";
            }
            // An empty string tells the caller that another job held the Bundler and nothing was
            // queued; the other start methods use the same signal.
            return "";
        }

        public static string DeleteLocalDirectory(string pathLocalFull, bool refreshAssetDatabase = false, SetString callback = null)
        {
            if (TryStart(callback))
            {
                StoredStats().Routine = new UpdateRoutineUtil.DeleteLocalDirectoryRoutine(pathLocalFull, refreshAssetDatabase);
                return "Deleting Directory";
            }
            return "";
        }

        /// <summary>
        /// Returns true when the job has finished or nothing was running, and false while it runs
        /// or after stale state has been cleared.
        /// </summary>
        public static bool Check(float deltaTime)
        {
            if(StoredStats().IsBusy && StoredStats().Routine != null)
            {
                bool done = false;

                switch(StoredStats().Routine.RoutineName)
                {
                    // The Wait routine is cast to its own type for its Check, and any exception
                    // thrown there makes Check return true at once.
                    case "Wait":
                        try
                        {
                            done = ((UpdateRoutineUtil.WaitRoutine)StoredStats().Routine).Check(deltaTime);
                        }
                        catch
                        {
                            return true;
                        }
                        break;
                    default:
                        done = StoredStats().Routine.Check(deltaTime);
                        break;
                }

                if (done)
                {
                    string message = StoredStats().Routine.GetMessage();

                    // Routine and busy flag are cleared before the callback runs, so the callback
                    // can start the next job through TryStart without being refused.
                    StoredStats().Routine = null;
                    StoredStats().IsBusy = false;

                    if(StoredStats().Callback != null)
                    {
                        StoredStats().Callback(message);
                    }
                    else
                    {
                        Debug.LogWarning("Prirevo.Bundler: Callback not Set");
                    }
                    return true;
                }
            }
            else if(StoredStats().IsBusy || (StoredStats().Routine != null && !String.IsNullOrEmpty(StoredStats().Routine.RoutineName)))
            {
                Debug.LogWarning("Prirevo.Bundler: Routine went missing. IsBusy: " + StoredStats().IsBusy);
                StoredStats().IsBusy = false;
                StoredStats().Routine = null;
            }
            else
            {
                // Idle with no named routine: returning true lets a polling caller stop.
                Debug.LogWarning("Prirevo.Bundler: Done... Why are you still checking? IsBusy: " + StoredStats().IsBusy);
                return true;
            }
            return false;
        }

        public static void RecoverFromReset(SetString callback, bool newBusy)
        {
            Debug.Log("Prirevo.Bundler:: RecoverFromReset");
            // Does nothing when no routine is held. Otherwise it sets the busy flag, swaps a Wait
            // routine for a fresh one, keeps any other routine as it is, and attaches the new
            // callback.
            if(StoredStats().Routine == null)
            {
                return;
            }
            StoredStats().IsBusy = newBusy;

            switch(StoredStats().Routine.RoutineName)
            {
                case "Wait":
                    StoredStats().Routine = new UpdateRoutineUtil.WaitRoutine();
                    Debug.Log("Prirevo.Bundler: Wait restored and reset");
                break;
                default:
                    Debug.Log("Prirevo.Bundler: Restoration not needed for Routine: " + StoredStats().Routine.RoutineName);
                break;
            }

            StoredStats().Callback = callback;
        }

        public static void FindProjects(SetString callback)
        {
            if (TryStart(callback))
            {
                // Lists files under the fixed server folder /Upload/AR. Unlike the other start
                // methods it returns nothing, so a refused start shows only as the logged warning.
                StoredStats().Routine = new UpdateRoutineUtil.FindFilesRoutine("/Upload/AR", true);
            }
        }

        /// <summary>
        /// Returns the server-relative path when the upload was queued, else an empty string; the
        /// wrappers below only build that path.
        /// </summary>
        public static string UploadFile(string pathServerRelative, byte[] fileData, SetString callback = null)
        {
            Debug.LogWarning("UploadFile");
            if (TryStart(callback))
            {
                Debug.LogWarning("Instantiating UploadFileRoutine with: " + pathServerRelative + ": " + fileData.Length);
                StoredStats().Routine = new UpdateRoutineUtil.UploadFileRoutine(pathServerRelative, fileData);
                Debug.LogWarning("Done");

                return pathServerRelative;
            }
            return "";
        }

        #region Interface
        public static string UploadFileToUpload(string pathInUpload, string projectId, byte[] fileData, SetString callback = null)
        {
            // The project's upload folder and pathInUpload are joined by plain concatenation, so
            // any separator between them must come with pathInUpload.
            return UploadFile(UploadPath.GetProject(projectId) + pathInUpload, fileData, callback);
        }

        public static string UploadFileToProject(string pathInProject, string projectId, byte[] fileData, SetString callback = null)
        {
            Debug.LogWarning("UploadFileToProject.");
            // Targets the Update version folder of the project from ProjectPath.
            return UploadFile(ProjectPath.GetProject(projectId, ProjectVersionType.Update) + pathInProject, fileData, callback);
        }

        public static string UploadFileToResources(string pathInResources, byte[] fileData, SetString callback = null)
        {
            return UploadFile(ResourcePath.GetResources() + pathInResources, fileData, callback);
        }

        public static string DownloadFile(string pathInUpload, string pathLocalRoot, string projectId, SetString callback = null)
        {
            if (TryStart(callback))
            {
                // The same pathInUpload tail goes after both the server upload folder and
                // pathLocalRoot, so the local copy mirrors the server layout.
                string pathServerRelative = UploadPath.GetProject(projectId) + pathInUpload;
                StoredStats().Routine = new UpdateRoutineUtil.DownloadFileRoutine(pathServerRelative, pathLocalRoot + pathInUpload, true);
                return pathServerRelative;
            }
            return "";
        }

        public static string DownloadDirectory(string pathLocalRoot, string projectId, SetString callback = null)
        {
            if (TryStart(callback))
            {
                string pathServerRelative = UploadPath.GetProject(projectId);
                // Copies the whole project upload folder into pathLocalRoot; the two true flags go
                // to the routine unchanged.
                StoredStats().Routine = new UpdateRoutineUtil.DownloadDirectoryRoutine(UploadPath.GetProject(projectId), pathLocalRoot, true, true);
                return pathServerRelative;
            }
            return "";
        }

        public static string DeleteReadyFile(string projectId, SetString callback = null)
        {
            if (TryStart(callback))
            {
                string pathServerRelative = UploadPath.GetProject(projectId);
                // Removes only the upload.ready file inside the upload folder of the project,
                // while DeleteProject targets the folder path itself.
                StoredStats().Routine = new UpdateRoutineUtil.DeleteUploadRoutine(pathServerRelative + "/upload.ready");
                return pathServerRelative;
            }
            return "";
        }

        public static string DeleteProject(string projectId, SetString callback = null)
        {
            if (TryStart(callback))
            {
                string pathServerRelative = UploadPath.GetProject(projectId);
                StoredStats().Routine = new UpdateRoutineUtil.DeleteUploadRoutine(pathServerRelative);
                return pathServerRelative;
            }
            return "";
        }

        #endregion
    }
}
