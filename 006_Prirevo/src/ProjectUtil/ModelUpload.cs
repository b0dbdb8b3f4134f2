/*
 * Stages model files for upload and then sends them, through a scene singleton that is created on
 * first use. AddFile copies one file into the project's Update-version model upload folder in the
 * local cache, and the list and array overloads of AddFiles loop over it. UploadModels uploads
 * from that cache root and then marks the upload ready for conversion, so files must be added
 * before it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;

using Prirevo.DataUtil;

namespace Prirevo.ProjectUtil
{
    public class ModelUpload : MonoBehaviour
    {
        private static ModelUpload _inst;
        /// <summary>
        /// Uses a component already in the scene before creating a new GameObject named by the full
        /// type name.
        /// </summary>
        public static ModelUpload Instance 
        { 
            get
            {
                if (!_inst) _inst = FindObjectOfType<ModelUpload>();
                if (!_inst) _inst = new GameObject (typeof (ModelUpload).ToString ()).AddComponent<ModelUpload> ();

                return _inst;
            }
        }

        /// <summary>
        /// False until Instance has been read once, even if a component already exists in the
        /// scene.
        /// </summary>
        public static bool GetHasInstance()
            => _inst != null;

        public void AddFiles(ProjectInstanceMetadata projectData, List<string> paths, bool lockFiles = false)
        {
            foreach(string path in paths)
            {
                AddFile(projectData, path, lockFiles);
            }
        }

        public void AddFiles(ProjectInstanceMetadata projectData, string[] paths, bool lockFiles = false)
        {
            foreach(string path in paths)
            {
                AddFile(projectData, path, lockFiles);
            }
        }


        public void AddFile(ProjectInstanceMetadata projectData, string path, bool lockFile = false)
        {
            // The target folder is built from the project id and the Update version under the
            // cache root; lockFile is passed through unchanged.
            UploadFile.ReplaceFile(
                dirPath: PathsLocal.GetCACHE() + ProjectPath.GetUploadArchive_Model(projectData.GetId().ToString(), ProjectVersionType.Update),
                pathFrom: path,
                lockFile: lockFile
            );
        }

        /// <summary>
        /// This function needs to be called once after the uploading is done.
        /// </summary>
        public IEnumerator UploadModels(ProjectInstanceMetadata projectData)
        {
            yield return StartCoroutine(Prirevo.DataUtil.Upload.UploadModels(projectId: projectData.GetId().ToString(), pathLocalRoot: PathsLocal.GetCACHE()));

            // Runs only after the upload coroutine finishes, and sends empty file data with the
            // conversion request.
            yield return StartCoroutine(Upload.MarkUploadReadyForConversion(
                projectId: projectData.GetId().ToString(),
                fileData: JSONNode.Empty()
            ));
        }
	}
}
