using System.IO;
using UnityEngine;

namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// Acts on the app as a whole.
	/// </summary>
	public static class AppHelper
	{
		/// <summary>
		/// Forgets the settings and the downloaded cache, then quits, so the app starts afresh.
		/// </summary>
		public static void ResetApp()
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			string cache = PathsLocal.GetCACHE();
			if( Directory.Exists( cache ) )
			{
				Directory.Delete( cache, true );
			}
			Application.Quit();
		}
	}
}
