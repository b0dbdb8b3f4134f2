//  This file provides functions communicating with the upload directory
//  on the server.

using System.Collections;
using System.IO;
using System.Text;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.AdminUtil;

namespace Prirevo.DataUtil
{
	/// <summary>
	/// Coroutine helpers for project folders in the upload area; every path is built from the
	/// project id.
	/// </summary>
	public class Upload
	{
		/// <summary>
		/// Searches the projects root recursively and hands the result to the callback.
		/// </summary>
		public static IEnumerator FindProjects(Delegates.SetString callback)
		{
			yield return Core.StartCoroutine(Data.FindFiles(UploadPath.GetRootProjects(), true, callback));
		}

		/// <summary>
		/// Uploads a file from pathInUpload to the projects directory
		/// </summary>
		/// <param name="projectId">Unique id of the project</param>
		/// <param name="pathInUpload">Where to save the file, starting from within project id directory</param>
		/// <param name="fileData">File as a byte array</param>
		/// <param name="callback">Gets called when upload is finished</param>
		public static IEnumerator UploadFile(string projectId, string pathInUpload, byte[] fileData, Delegates.SetString callback = null)
		{
			// pathInUpload is appended as is, so it has to begin with its own separator.
			yield return Core.StartCoroutine(Data.UploadFile(UploadPath.GetProject(projectId) + pathInUpload, fileData, callback));
		}

		/// <summary>
		/// Uploads a whole directory from pathLocalRoot to the projects directory
		/// </summary>
		/// <param name="projectId">Unique id of the project</param>
		/// <param name="pathInUpload">Where to save the file, starting from within project id directory</param>
		/// <param name="pathLocalRoot">From where to upload the files on client</param>
		/// <param name="recursive">If true it will upload all directories too</param>
		/// <param name="callback">Gets called after the application is able to send commands again</param>
		/// <param name="progressCallback">Gets called during the process after every single file</param>
		public static IEnumerator UploadDirectory(string projectId, string pathInUpload, string pathLocalRoot, bool recursive = false, bool replace = true, Delegates.SetString callback = null, Delegates.SetString progressCallback = null)
		{
			// Paths are resolved the same way as in UploadFile, relative to the project id
			// directory.
			yield return Core.StartCoroutine(Data.UploadDirectory(UploadPath.GetProject(projectId) + pathInUpload, pathLocalRoot, recursive, replace, callback, progressCallback));
		}

		/// <summary>
		/// Models always go to the backup archive, recursively and replacing existing files.
		/// </summary>
		public static IEnumerator UploadModels(string projectId, string pathLocalRoot, Delegates.SetString callback = null, Delegates.SetString progressCallback = null)
		{
			//	delete archive directory first
			string PathUploadArchive = ProjectPath.GetUploadArchive_Model(projectId, ProjectVersionType.Update);
			// Clearing first keeps files from an earlier upload out of the new archive.
			yield return Core.StartCoroutine(Data.DeleteFile(PathUploadArchive));
			// The upload only starts after the delete has finished because each step is yielded in
			// turn.
			yield return Core.StartCoroutine(Data.UploadDirectory(PathUploadArchive, pathLocalRoot, true, true, callback, progressCallback));
		}

		/// <summary>
		/// The marker file's name comes from UploadPath, and the caller supplies its content.
		/// </summary>
		public static IEnumerator MarkUploadReady(string projectId, byte[] fileData, Delegates.SetString callback = null)
		{
			yield return Core.StartCoroutine(UploadFile(projectId, UploadPath.GetUploadReady(), fileData, callback));
		}

		public static IEnumerator MarkUploadReadyForConversion(string projectId, JSONNode fileData, Delegates.SetString callback = null)
		{
			// The JSON is written as UTF-8 text.
			yield return Core.StartCoroutine(UploadFile(projectId, UploadPath.GetConversionReady(), Encoding.UTF8.GetBytes(fileData.ToString()), callback));
		}

		/// <summary>
		/// Works like MarkUploadReady but writes the bundling marker.
		/// </summary>
		public static IEnumerator MarkUploadReadyForBundling(string projectId, byte[] fileData, Delegates.SetString callback = null)
		{
			yield return Core.StartCoroutine(UploadFile(projectId, UploadPath.GetBundlingReady(), fileData, callback));
		}

		/// <summary>
		/// Downloads a file from the projects directory
		/// </summary>
		/// <param name="pathInUpload">File to download</param>
		/// <param name="pathLocalRoot">Where to save the file</param>
		/// <param name="projectId">Unique id of project</param>
		/// <param name="callback">Gets called when download is finished or failed</param>
		public static IEnumerator DownloadFile(string pathInUpload, string pathLocalRoot, string projectId, Delegates.SetString callback = null)
		{
			// The local path repeats pathInUpload, keeping the project's folder layout under
			// pathLocalRoot.
			yield return Core.StartCoroutine(Data.DownloadFile(UploadPath.GetProject(projectId) + pathInUpload, pathLocalRoot + pathInUpload, false, callback));
		}

		public static IEnumerator FindFiles(string projectId, Delegates.SetString callback = null, bool recursive = true)
		{
			yield return Core.StartCoroutine(Data.FindFiles(UploadPath.GetProject(projectId), recursive, callback));
		}

		/// <summary>
		/// For example bundlerName "main" downloads "/main.progress" from the project folder.
		/// </summary>
		public static IEnumerator DownloadProgressFile(string pathLocalRoot, string bundlerName, string projectId, Delegates.SetString callback = null)
		{
			yield return Core.StartCoroutine(DownloadFile("/" + bundlerName + ".progress", pathLocalRoot, projectId, callback));
		}

		public static IEnumerator DownloadReadyFile(string pathLocalRoot, string projectId, Delegates.SetString callback = null)
		{
			yield return Core.StartCoroutine(DownloadFile(UploadPath.GetUploadReady(), pathLocalRoot, projectId, callback));
		}

		/// <summary>
		/// Deletes the project directory within uploads
		/// </summary>
		/// <param name="projectId">Unique id of the project</param>
		/// <param name="callback">Gets called when deletion is finished</param>
		public static IEnumerator DeleteProject(string projectId, Delegates.SetString callback = null)
		{
			// Removes the whole project folder within uploads, not just single files.
			yield return Core.StartCoroutine(Data.DeleteFile(UploadPath.GetProject(projectId), callback));
		}
	}
}
