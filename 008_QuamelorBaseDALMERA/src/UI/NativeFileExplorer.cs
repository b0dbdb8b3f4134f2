using System.Collections.Generic;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The operating system's file dialog, used instead of the in-app explorer when one is placed
	/// in the scene. This player has no such dialog, so a request ends as an abort.
	/// </summary>
	public class NativeFileExplorer : MonoBehaviour
	{
		private static NativeFileExplorer _inst;

		public static NativeFileExplorer Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<NativeFileExplorer>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( NativeFileExplorer ).ToString() ).AddComponent<NativeFileExplorer>();
				}
				return _inst;
			}
		}

		/// <summary>
		/// Only whether one was placed in the scene; it is never created here.
		/// </summary>
		public static bool GetHasInstance()
		{
			if( !_inst )
			{
				_inst = FindObjectOfType<NativeFileExplorer>();
			}
			return _inst != null;
		}

		public void Open( ExplorerMode mode, ExplorerCallback callback, string startPath = "", string[] fileTypeFilter = null, string title = "", bool displayHiddenFiles = false )
		{
			DBug.Log( "No file dialog on " + Application.platform + ": " + mode + " " + title, "Quamelor.BaseDALMERA.UI.NativeFileExplorer::Open", VerbosityLevel.Warning );
			if( callback != null )
			{
				callback( new List<string>() );
			}
		}
	}
}
