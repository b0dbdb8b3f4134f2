/*
 * Static helpers shared by the plugin's network code. They read the server mode, passwords and
 * debug flags from the SurfacesPlugin scene instance and run coroutines on it. They turn a
 * finished UnityWebRequest into a success flag plus logs or a JSON error callback, and summarize
 * response bodies as text. They also compare local index-file versions: StartUpdateCheck reads the
 * old Version before a download and CheckForUpdate compares it with the Version after.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchStructureDALMERA;

namespace Prirevo
{
    [Serializable]
    public class Core
    {
		#region Variables Attributes
		internal const string AppKey = "ArchtoolsKey";
		#endregion

		#region Interface
		public static string GetServerPath()
		{
			// The server address comes from the database's API back end, not from the test-server
			// flag.
			return DataUtil.Database.GetDatabase().GetApiBackEnd();
		}

		public static bool GetDebuggingEnabled()
		{ 
			return SurfacesPlugin.Instance.DebuggingEnabled;
		}

		public static void SetDebuggingEnabled(bool value)
		{
			SurfacesPlugin.Instance.DebuggingEnabled = value;
		}

		public static bool GetDebugOnlyErrors()
		{
			return SurfacesPlugin.Instance.DebugOnlyErrors;
		}
		public static void SetDebugOnlyErrors(bool value)
		{
			SurfacesPlugin.Instance.DebugOnlyErrors = value;
		}

		internal static bool GetUseTestServer()
		{
			return SurfacesPlugin.Instance.UseTestServer;
		}

        internal static string GetAppPassword()
        {
			return SurfacesPlugin.GetPassword();
		}

		internal static MonoBehaviour GetWorldContextObject()
		{
			return SurfacesPlugin.Instance;
		}
		#endregion

		#region Utility
		/// <summary>
		/// Returns true only when the request has no network error, HTTP error or error text. On
		/// failure it logs details while debugging and sends the callback a JSON object with the
		/// error, response code, uploaded bytes and body summary.
		/// </summary>
		public static bool DebugWebRequest(UnityWebRequest www, SetString callback = null, bool canAccessDownloadHandler = true)
		{
			if(GetUseTestServer())
            {
				DBug.Log("TESTSERVER", "Prirevo.DataUtil.Core");
            }
			bool debug = GetDebuggingEnabled();
			bool debugErrosOnly = GetDebugOnlyErrors();
			if (debug && !debugErrosOnly)
			{
				Debug.LogWarning("Prirevo.Core.DebugWebRequest: " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
			}
			// With canAccessDownloadHandler false the handler is never read, and this placeholder
			// is used as the body text.
			string downloadHandlerText = "download handler not accessible with this request";
			if (canAccessDownloadHandler)
			{
				downloadHandlerText = GetDownloadHandlerTextSafely(www.downloadHandler);
			}
			if (debug && !debugErrosOnly)
			{
				Debug.LogWarning("Prirevo.Core.DebugWebRequest: 2");
			}

			if (www.isNetworkError || www.isHttpError || !string.IsNullOrEmpty(www.error))
			{
				if(debug && !debugErrosOnly)
                {
					Debug.LogWarning("Prirevo.Core.DebugWebRequest: 3");
				}
				if (downloadHandlerText.Contains("404"))
				{
					// A body summary containing 404 for a /directory/Upload/ URL or mentioning
					// upload.ready returns false with no error logging and no callback.
					if (www.url.Contains("/directory/Upload/") || downloadHandlerText.Contains("upload.ready"))
                    {
						return false;
                    }
				}
				if (debug)
				{ 
					Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwError: www.method: " + www.method);
					Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwError: www.url: " + www.url);
					Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwError: www.error: " + www.error);
					Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwError: www.responseCode: " + www.responseCode);
					Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwError: www.uploadedBytes: " + www.uploadedBytes);
					Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwError: www.downloadHandler.text: " + downloadHandlerText);
				}
				
				if (callback != null)
				{
					JSONNode callbackResult = JSONNode.Parse("{}");
					callbackResult["DebugWebRequest"] = "Callback";
					callbackResult["www.error"] = www.error;
					callbackResult["www.responseCode"] = www.responseCode;
					callbackResult["www.uploadedBytes"] = www.uploadedBytes;
					callbackResult["www.downloadHandler.text"] = downloadHandlerText;
					callback(callbackResult.ToString());
				}
				return false;
			}
            else
            {
				// Success details are logged only when debugging is on and errors-only mode is
				// off.
				if (!debugErrosOnly)
				{
					if(debug)
                    {
						Debug.LogWarning("Prirevo.Core.DebugWebRequest: 4");
					}
					if (debug)
					{
						Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwComplete: WebRequest complete!");
						Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwComplete: www.responseCode: " + www.responseCode);
						var resHeader = www.GetResponseHeaders();
						string reshead = "";
						foreach(var sth in resHeader)
						{
							reshead += sth.Key + " : " + sth.Value + " | ";
						}
						Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwComplete: ResponseHeaders: " + reshead);
						if (www.downloadHandler != null)
						{
							Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwComplete: www.downloadHandler.text: " + downloadHandlerText);
						}
						else
                        {
							Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwComplete: DownloadHandler is null");
						}
						foreach (var header in www.GetResponseHeaders())
							Debug.LogWarning("Prirevo.Core.DebugWebRequest: wwwComplete: www.ResponseHeader[" + header.Key + "]: " + header.Value);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Checks whether the first bytes spell UnityFS, the signature at the start of Unity asset
		/// bundles. Data shorter than the seven-character key returns false before any bytes are
		/// read.
		/// </summary>
		public static bool CheckBytesForBundle(byte[] data)
		{
			string key = "UnityFS";
			if(data.Length < key.Length)
            {
				return false;
            }
			string temp = System.Text.Encoding.UTF8.GetString(data, 0, key.Length);
			if (key == temp)
			{
				return true;
			}

			return false;
		}

		public static void SendCallbackSafely(SetString callback, DownloadHandler downloadHandler, string pathWithExtension = ".none")
		{
			if(callback == null)
            {
				return;
            }
			callback(GetDownloadHandlerTextSafely(downloadHandler, pathWithExtension));
		}

		/// <summary>
		/// Summarizes a body as text without dumping binary data: bundles and files ending in .jpg,
		/// .png or .tracker give a fixed message, and anything else is decoded as UTF-8. For
		/// example "img/a.png" gives "File with Extension .png downloaded.", while the default
		/// ".none" matches nothing, so a body that is not a bundle is decoded.
		/// </summary>
		public static string GetDownloadHandlerTextSafely(DownloadHandler downloadHandler, string pathWithExtension = ".none")
        {
			if (downloadHandler != null)
			{
				if (downloadHandler.data != null)
				{
					if (CheckBytesForBundle(downloadHandler.data))
					{
						return "Assetbundle successfully downloaded";
					}
					else
					{
						string[] tests = { ".jpg", ".png", ".tracker" };
						string extension = Path.GetExtension(pathWithExtension);
						foreach (string test in tests)
						{
							// The match is exact and case-sensitive, so a ".PNG" path falls
							// through to text decoding.
							if (test == extension)
							{
								return "File with Extension " + extension + " downloaded.";
							}
						}
						return System.Text.Encoding.UTF8.GetString(downloadHandler.data, 0, downloadHandler.data.Length);
					}
				}
				else
				{
					return "No data attached";
				}
			}
			else
            {
				return "No data attached";
            }
		}
		#endregion

		#region Helper
		/// <summary>
		/// Runs the routine on the SurfacesPlugin instance and waits for it when yielded from
		/// another coroutine; GetCoroutine returns the handle without waiting.
		/// </summary>
		public static IEnumerator StartCoroutine(IEnumerator routine)
		{
			yield return SurfacesPlugin.Instance.StartCoroutine(routine);
		}

		public static Coroutine GetCoroutine(IEnumerator routine)
		{
			return SurfacesPlugin.Instance.StartCoroutine(routine);
		}

		/// <summary>
		/// Returns the Version from the local index file, or -1 when onlyNewer is false, the file
		/// is missing or the field is empty; with -1, any later version counts as newer.
		/// </summary>
		internal static int StartUpdateCheck(string pathIndexFile, bool onlyNewer)
		{
			int oldVersion = -1;
			if (onlyNewer && File.Exists(pathIndexFile))
			{
				JSONNode oldData = JSONNode.LoadFromFile(pathIndexFile);
				if (!JSONNode.IsNullOrEmpty(oldData) && !JSONNode.IsNullOrEmpty(oldData["Version"]))
				{
					oldVersion = oldData["Version"];
				}
			}
			if(oldVersion == -1)
            {
				if (GetDebuggingEnabled() && !GetDebugOnlyErrors())
				{
					Debug.LogWarning("Prirevo::Core: IndexFile not found. Assuming there is no old Version.");
				}
			}
			return oldVersion;
		}
		/// <summary>
		/// For example, old -1 and new 3 give true, and old 3 and new 3 give false. A missing index
		/// file also gives true.
		/// </summary>
		internal static bool CheckForUpdate(string pathIndexFile, int oldVersion)
		{
			if (File.Exists(pathIndexFile))
			{
				JSONNode indexData = JSONNode.Parse(File.ReadAllText(pathIndexFile));
				int newVersion = indexData["Version"];

				if (GetDebuggingEnabled() && !GetDebugOnlyErrors())
				{
					Debug.LogWarning("Prirevo.Project: Update found Versions: " + oldVersion + " > " + newVersion);
				}
				return newVersion > oldVersion;
			}
			Debug.LogWarning("Prirevo.Core::CheckForUpdate: File not found: " + pathIndexFile);
			return true;
		}
		#endregion
	}
}
