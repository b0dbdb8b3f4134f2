using System.Collections;
using System.IO;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Prirevo.AdminUtil;
using UnityEngine;

namespace Prirevo.DataUtil
{
	/// <summary>
	/// Static helpers for the server's resources area, each returning a coroutine that waits on a
	/// Data call.
	/// </summary>
	public class Resources
	{
		/// <summary>
		/// Uploads the feature index file from pathLocalFile to the server.
		/// </summary>
		/// <param name="pathLocalFile">Local index file to upload.</param>
		/// <param name="callback">Gets called when upload is finished.</param>
		public static IEnumerator UploadFeatureIndex(string pathLocalFile, Delegates.SetString callback = null)
		{
			// A missing local index never reaches the server; the caller only hears about it
			// through the callback.
			if (File.Exists(pathLocalFile))
			{
				yield return Core.StartCoroutine(Data.UploadFile(ResourcePath.GetFeatureIndex(), File.ReadAllBytes(pathLocalFile), callback));
			}
			else if (callback != null)
			{
				// With no callback a missing file ends the coroutine silently.
				callback("File doesn't exist.");
			}
		}

		/// <summary>
		/// Downloads a file from the resources directory.
		/// </summary>
		/// <param name="pathInResources">File to download.</param>
		/// <param name="pathLocalRoot">Where to save the file.</param>
		/// <param name="callback">Called when download is finished or failed.</param>
		public static IEnumerator DownloadFile(string pathInResources, string pathLocalRoot, Delegates.SetString callback = null)
		{
			// The resources prefix is added on both sides, so the local copy mirrors the server
			// layout under pathLocalRoot.
			yield return Core.StartCoroutine(Data.DownloadFile(ResourcePath.GetResources() + pathInResources, pathLocalRoot + ResourcePath.GetResources() + pathInResources, false, callback));
		}

		/// <summary>
		/// Downloads the feature index and, if it was updated, the feature bundle.
		/// </summary>
		/// <param name="pathLocalRoot">Where to save the files.</param>
		/// <param name="callback">Feedback what's happening during download process.</param>
		public static IEnumerator DownloadFeatures(string pathLocalRoot, Delegates.SetString callback = null, bool onlyNewer = false)
		{
			// Runs before any platform check or download, so a failing check stops the whole
			// process.
			Quamelor.Key.CheckUnlocked();

			//	Check current platform to check for features in feature path (e.g. Win)
			if (Platform.PlatformDirectoryNames.ContainsKey(Application.platform))
			{
				string PathIndexFile = pathLocalRoot + ResourcePath.GetFeatureIndex();
				// The old version has to be read before the index download below overwrites the
				// local file.
				int OldVersion = Core.StartUpdateCheck(PathIndexFile, onlyNewer);

				//	Download index file
				yield return Core.StartCoroutine(Data.DownloadFile(ResourcePath.GetFeatureIndex(), PathIndexFile, false, callback));

				//	Check whether to download FeatureBundle file
				if (Core.CheckForUpdate(PathIndexFile, OldVersion))
				{
					//	Download bundle
					yield return Core.StartCoroutine(Data.DownloadFile(ResourcePath.GetFeatureBundle(), pathLocalRoot + ResourcePath.GetFeatureBundle(), false));
				}
			}
			else
			{
				// Unsupported platforms only log; the callback is not called in this case.
				Debug.Log("Features for current Platform not supported.");
			}
		}
	}
}
