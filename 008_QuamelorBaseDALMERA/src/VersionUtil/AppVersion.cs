using UnityEngine;

namespace Quamelor.BaseDALMERA.VersionUtil
{
	/// <summary>
	/// The app's name and version.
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
	}
}
