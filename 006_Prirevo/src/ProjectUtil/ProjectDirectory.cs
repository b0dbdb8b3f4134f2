/*
 * Keeps a local copy of one project's files under a root folder and brings it to a requested
 * download state. SetUp must run first: it stores the MonoBehaviour that hosts the coroutines, the
 * root path and the project id, and derives the project's relative paths from that id. Load checks
 * the setup and internet access, then LoadToState either deletes the local project folder or runs
 * one refresh coroutine for the requested state. Every local path is made by joining PathRoot and
 * a relative path with plain string concatenation. SaveProjectMetadata writes a metadata JSON to
 * disk only when its id matches the configured project.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.ArchStructureDALMERA;

namespace Prirevo.ProjectUtil
{
    public class ProjectDirectory : ScriptableObject
    {
        /// <summary>
        /// Prefixed to every relative path by plain concatenation, so any separator between the two
        /// parts must already be in one of the strings.
        /// </summary>
        protected string PathRoot     = "";

        /// <summary>
        /// Every coroutine in this class is started on this object. Unity stops a MonoBehaviour's
        /// coroutines when it is disabled or destroyed, so a load only runs to the end while this
        /// host stays active.
        /// </summary>
        protected MonoBehaviour WorldContextObject;
        protected Id<ProjectId> ProjectId;
        /// <summary>
        /// These three relative paths are computed only in SetUp, from the id's string form.
        /// Pointing the object at another project means calling SetUp again.
        /// </summary>
        protected string PathProjectRoot;
        protected string PathProjectAN;
        protected string PathProjectMetadata;

        /// <summary>
        /// Checked only by Load; SaveProjectMetadata and ClearLocalData run without a prior SetUp.
        /// </summary>
        protected bool IsSetUp = false;

        public void SetUp
        (
            MonoBehaviour worldContextObject,
            string pathRoot,
            Id<ProjectId> projectId
        )
        {
            // No argument is checked. A second call overwrites every field and repoints the
            // directory at the new project.
            IsSetUp = true;

            WorldContextObject  = worldContextObject;
            PathRoot            = pathRoot;
            ProjectId           = projectId;
            PathProjectRoot     = ProjectPath.GetRootProject(ProjectId.ToString());
            PathProjectAN       = ProjectPath.GetProjectAN(ProjectId.ToString());
            PathProjectMetadata = ProjectPath.GetProjectMetadata(ProjectId.ToString());
        }
     
        /// <summary>
        /// Downloads the project metadata, parses it, and then downloads each image it lists, one
        /// after another.
        /// </summary>
        protected IEnumerator RefreshMetaData
        (
            SetString progressTextCallback  =   null,
            SetFloat progressFloatCallback  =   null
        ) 
        { 
            DBug.Log(ProjectId.ToString(), "Prirevo.ProjectUtil.ProjectDirectory::RefreshMetaData", VerbosityLevel.DEBUG, true);
            // Collects the metadata string through its SetData callback. The string is read only
            // after the download coroutine has finished.
            CallbackData<string> projectMetadataOut = new CallbackData<string>();
            
            yield return WorldContextObject.StartCoroutine(Project.DownloadProjectMetadata
            (
                ProjectId,
                PathRoot, 
                projectMetadataOut.SetData, 
                progressTextCallback
            ));
            
            ProjectMetadata newMetadata = new ProjectMetadata(projectMetadataOut.GetData());
            string[] pathsImages = newMetadata.GetPathsImages();
            // Each image download waits for the one before it. The same image path serves as the
            // remote path and, with PathRoot in front, as the local target. The float progress
            // callback is handed to every file download in turn.
            for(int i = 0; i < pathsImages.Length; i++)
            {
                string pathImage = pathsImages[i];
                yield return WorldContextObject.StartCoroutine
                (
                    AdminUtil.Data.DownloadFile
                    (
                        pathImage, 
                        PathRoot + pathImage,
                        true,
                        null, 
                        progressFloatCallback
                    )
                );
            }
        }
        
        protected IEnumerator RefreshPreviewData
        (
            ProjectVersionType version,
            SetString progressTextCallback  = null,
            SetFloat progressFloatCallback  = null
        ) 
        {
            // The preview model and the project config download side by side on ParallelCoroutine;
            // this coroutine resumes only when WaitForAllCoroutines has seen both finish.
            ParallelCoroutine parDL = new ParallelCoroutine(WorldContextObject);
            parDL.StartCoroutine(Project.DownloadPreviewModel
            (
                PathRoot, 
                ProjectId.ToString(),
                version,
                null,
                progressTextCallback,
                progressFloatCallback
            ));
            parDL.StartCoroutine(Project.DownloadProjectConfig
            (
                PathRoot, 
                ProjectId.ToString(),
                version,
                null,
                progressTextCallback,
                progressFloatCallback
            ));
            yield return parDL.WaitForAllCoroutines(0.1f,0.2f);
        }

        protected IEnumerator RefreshLowEndData
        (
            ProjectVersionType version,
            SetString progressTextCallback  =   null,
            SetFloat progressFloatCallback  =   null
        ) 
        { 
            // The only difference from RefreshDefaultData is the "Img, Pano" argument, where the
            // default path passes null.
            yield return WorldContextObject.StartCoroutine
            (
                Project.SyncDirectory
                (
                    PathRoot, 
                    ProjectId.ToString(),
                    version,
                    false,
                    "",
                    true,
                    true,
                    "Img, Pano",
                    null,
                    null,
                    progressTextCallback,
                    progressFloatCallback
                )    
            );
        }

        protected IEnumerator RefreshDefaultData
        (
            ProjectVersionType version,
            SetString progressTextCallback  =   null,
            SetFloat progressFloatCallback  =   null
        ) 
        { 
            DBug.Log(ProjectId.ToString()+": "+version.ToString(), "Prirevo.ProjectUtil.ProjectDirectory::RefreshDefaultData", VerbosityLevel.DEBUG);
            yield return WorldContextObject.StartCoroutine
            (
                Project.SyncDirectory
                (
                    PathRoot, 
                    ProjectId.ToString(),
                    version,
                    false,
                    "",
                    true,
                    true,
                    null,
                    null,
                    null,
                    progressTextCallback,
                    progressFloatCallback
                )    
            );
        }

        protected IEnumerator RefreshBackupData
        (
            ProjectVersionType version,
            SetString progressTextCallback  =   null,
            SetFloat progressFloatCallback  =   null
        ) 
        { 
            // The only difference from RefreshDefaultData is the seventh argument, false instead
            // of true.
            yield return WorldContextObject.StartCoroutine
            (
                Project.SyncDirectory
                (
                    PathRoot, 
                    ProjectId.ToString(),
                    version,
                    false,
                    "",
                    true,
                    false,
                    null,
                    null,
                    null,
                    progressTextCallback,
                    progressFloatCallback
                )    
            );
        }

        /// <summary>
        /// The checks run in a fixed order. Clear and Metadata are handled before the version
        /// check, so they work with version None. Every other state needs a real version; with None
        /// the method logs an error and stops. A state that matches no branch does nothing.
        /// </summary>
        private IEnumerator LoadToState
        (
            ProjectDownloadState newState,
            ProjectVersionType version,
            SetString progressTextCallback  =   null,
            SetFloat progressFloatCallback  =   null
        )
        {
            DBug.Log(ProjectId.ToString()+": "+newState.ToString(), "Prirevo.ProjectUtil.ProjectDirectory::LoadToState", VerbosityLevel.DEBUG);
            if(newState == ProjectDownloadState.Clear)
            {
                // Deletion runs synchronously, and the coroutine ends without yielding.
                ClearLocalData();
                yield break;
            }
            if(newState == ProjectDownloadState.Metadata)
            {
                yield return WorldContextObject.StartCoroutine(RefreshMetaData(progressTextCallback,progressFloatCallback));
                yield break;
            }
            if(version == ProjectVersionType.None)
            {
                DBug.Log("ProjectVersion invalid!","Prirevo.ProjectUtil.ProjectDirectory::LoadToState",VerbosityLevel.ERROR);
                yield break;
            }
            if(newState == ProjectDownloadState.Preview)
            {
                yield return WorldContextObject.StartCoroutine(RefreshPreviewData(version,progressTextCallback,progressFloatCallback));
                yield break;
            }
            if(newState == ProjectDownloadState.LowEnd)
            {
                yield return WorldContextObject.StartCoroutine(RefreshLowEndData(version,progressTextCallback,progressFloatCallback));
                yield break;
            }
            if(newState == ProjectDownloadState.Default)
            {
                yield return WorldContextObject.StartCoroutine(RefreshDefaultData(version,progressTextCallback,progressFloatCallback));
                yield break;
            }
            if(newState == ProjectDownloadState.Backup)
            {
                yield return WorldContextObject.StartCoroutine(RefreshBackupData(version,progressTextCallback,progressFloatCallback));
                yield break;
            }
        }

        /// <summary>
        /// With an id that differs from the configured project, the method logs at INFO level and
        /// writes nothing. Otherwise it makes sure the AN directory and the metadata file exist,
        /// then replaces the file's whole content with the metadata JSON.
        /// </summary>
        public void SaveProjectMetadata(ProjectMetadata newMetadata)
        {
            DBug.Log(ProjectId.ToString(), "Prirevo.ProjectUtil.ProjectDirectory::SaveProjectMetadata", VerbosityLevel.DEBUG);
            if(newMetadata.GetId() != ProjectId)
            {
                DBug.Log("Trying to apply the wrong Metadata: "
                        +newMetadata.GetId().ToString()+" > "+ProjectId.ToString(),
                        "Prirevo.ProjectUtil.ProjectDirectory::SaveProjectMetadata",
                        VerbosityLevel.INFO);
                        
                return;
            }

            string exportDir = PathRoot+PathProjectAN;
            if(!Directory.Exists(exportDir))
            {
                Directory.CreateDirectory(exportDir);
            }

            string pathMetadata = PathRoot+PathProjectMetadata;
            if(!File.Exists(pathMetadata))
            {
                // File.Create returns an open stream. Closing it releases the handle before
                // WriteAllText opens the same file.
                var file = File.Create(pathMetadata);
                file.Close();
            }

            File.WriteAllText(pathMetadata, newMetadata.GetData().ToString());
        }

        /// <summary>
        /// Public entry point. It needs a prior SetUp and an internet connection; without either it
        /// logs and returns without changing anything. The version defaults to None.
        /// </summary>
        public IEnumerator Load
        (
            ProjectDownloadState newState,
            ProjectVersionType version = ProjectVersionType.None,
            SetString progressTextCallback  =   null,
            SetFloat progressFloatCallback  =   null
        )
        { 
            // Both early exits only log and leave local data untouched. The caller cannot tell
            // them apart from a successful load.
            if(!IsSetUp)
            {
                DBug.Log("SetUp needs to be executed before calling this function!","Prirevo.ProjectUtil.ProjectDirectory::Load",VerbosityLevel.INFO);
                yield break;
            }
            if(!InternetCapabilities.Instance.GetHasInternet())
            { 
                DBug.Log("No internet connection", "Prirevo.ProjectUtil.ProjectDirectory::Load", VerbosityLevel.ERROR);
                yield break;
            }
            
            // Load finishes only after the state-specific work has finished.
            yield return WorldContextObject.StartCoroutine(LoadToState(newState,version,progressTextCallback,progressFloatCallback));
        }

        public void ClearLocalData()
        {
            DBug.Log(PathProjectRoot, "Prirevo.ProjectUtil.ProjectDirectory::ClearLocalData", VerbosityLevel.DEBUG);
            // Deletes the whole project root recursively, and only if it exists.
            if(Directory.Exists(PathRoot+PathProjectRoot))
            {
                // On WebGL a failed delete throws to the caller. On other platforms the exception
                // is caught, logged, and the method returns normally.
                if(Application.platform == RuntimePlatform.WebGLPlayer)
                {
                    Directory.Delete(PathRoot+PathProjectRoot, true);
                }
                else
                {
                    try
                    {
                        Directory.Delete(PathRoot+PathProjectRoot, true);
                    }
                    catch
                    {
                        DBug.Log(PathProjectRoot+" could not be deleted", "Prirevo.ProjectUtil.ProjectDirectory::ClearLocalData", VerbosityLevel.ERROR);
                    }
                }
            }
        }
    }
}
