using System.Collections;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Quamelor.BaseDALMERA.VersionUtil
{
	/// <summary>
	/// The app's name and version. The update check reads the version index of the app's
	/// downloads ({"Version", "RequiredVersion", "Download"}): a later version is an update, and
	/// when this version is below the required one the update is required. Updating opens the
	/// download and quits the app.
	/// </summary>
	public class AppVersion : MonoBehaviour
	{
		private static AppVersion _inst;

		public static AppVersion WorldReference
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<AppVersion>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( AppVersion ).ToString() ).AddComponent<AppVersion>();
				}
				return _inst;
			}
		}

		public string AppName = "";

		public string GetAppName()
		{
			return string.IsNullOrEmpty( AppName ) ? Application.productName : AppName;
		}

		public void SetAppName( string value )
		{
			AppName = value;
		}

		public string VersionIndexUrl = "http://api.staging.example/file/Resources/App/AppVersion.json";

		protected bool UpdateFound;
		protected bool RequiredUpdateFound;
		protected string DownloadUrl = "";

		public string GetVersion()
		{
			return Application.version;
		}

		public bool GetUpdateFound()
		{
			return UpdateFound;
		}

		public bool GetRequiredUpdateFound()
		{
			return RequiredUpdateFound;
		}

		/// <summary>
		/// Without an answer (offline, no index) no update is found.
		/// </summary>
		public IEnumerator CheckForUpdate()
		{
			UpdateFound = false;
			RequiredUpdateFound = false;
			using( UnityWebRequest www = UnityWebRequest.Get( VersionIndexUrl ) )
			{
				yield return www.SendWebRequest();
				if( !string.IsNullOrEmpty( www.error ) )
				{
					DBug.Log( www.error, "Quamelor.BaseDALMERA.VersionUtil.AppVersion::CheckForUpdate", VerbosityLevel.Warning );
					yield break;
				}
				JSONNode index = JSONNode.Parse( www.downloadHandler.text );
				UpdateFound = IsLater( index[ "Version" ], GetVersion() );
				RequiredUpdateFound = IsLater( index[ "RequiredVersion" ], GetVersion() );
				DownloadUrl = index[ "Download" ];
			}
			DBug.Log( GetVersion() + ( RequiredUpdateFound ? ": update required" : UpdateFound ? ": update found" : ": up to date" ), "Quamelor.BaseDALMERA.VersionUtil.AppVersion::CheckForUpdate", VerbosityLevel.Info );
		}

		/// <summary>
		/// Opens the download of the update and quits, so the installer can replace the app.
		/// </summary>
		public IEnumerator UpdateApp()
		{
			if( string.IsNullOrEmpty( DownloadUrl ) )
			{
				yield return CheckForUpdate();
			}
			if( string.IsNullOrEmpty( DownloadUrl ) )
			{
				DBug.Log( "No download found", "Quamelor.BaseDALMERA.VersionUtil.AppVersion::UpdateApp", VerbosityLevel.Warning );
				yield break;
			}
			Application.OpenURL( DownloadUrl );
			Application.Quit();
		}

		/// <summary>
		/// Whether the version (e.g. "1.2.10") comes after the other; a missing version comes after none.
		/// </summary>
		protected static bool IsLater( string version, string other )
		{
			return System.Version.TryParse( version, out System.Version a ) && System.Version.TryParse( other, out System.Version b ) && a > b;
		}
	}
}
