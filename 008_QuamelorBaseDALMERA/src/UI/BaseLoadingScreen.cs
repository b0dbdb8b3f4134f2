using System.Collections.Generic;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The loading screen. Each StartLoading opens it under a screen name and each StopLoading
	/// with that name closes one of them; the screen shows while any is open, with the latest
	/// title, phase, icon and progress.
	/// </summary>
	public class BaseLoadingScreen : MonoBehaviour
	{
		private static BaseLoadingScreen _inst;

		public static BaseLoadingScreen Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<BaseLoadingScreen>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( BaseLoadingScreen ).ToString() ).AddComponent<BaseLoadingScreen>();
				}
				return _inst;
			}
		}

		[Header( "Connections" )]
		public GameObject Screen;

		protected readonly List<string> OpenScreens = new List<string>();
		protected string Title = "";
		protected string Phase = "";
		protected string PhaseIcon = "";
		protected float Progress;

		public int GetScreenCount()
		{
			return OpenScreens.Count;
		}

		public virtual void StartLoading( string title = "lädt", string screenName = "unknown" )
		{
			OpenScreens.Add( screenName );
			Title = title;
			Phase = "";
			PhaseIcon = "";
			DBug.Log( title, "Quamelor.BaseDALMERA.UI.BaseLoadingScreen::StartLoading " + screenName, VerbosityLevel.Info );
			Screen.SetActive( true );
		}

		public virtual void StopLoading( string screenName = "unknown" )
		{
			if( !OpenScreens.Remove( screenName ) )
			{
				DBug.Log( "No loading screen open under " + screenName, "Quamelor.BaseDALMERA.UI.BaseLoadingScreen::StopLoading", VerbosityLevel.Warning );
			}
			if( OpenScreens.Count == 0 )
			{
				Screen.SetActive( false );
			}
		}

		public void AddPhase( string phase )
		{
			Phase = phase;
			DBug.Log( phase, "Quamelor.BaseDALMERA.UI.BaseLoadingScreen::AddPhase", VerbosityLevel.Info );
		}

		public void SetPhaseIcon( string icon )
		{
			PhaseIcon = icon;
		}

		public void SetProgress( float value )
		{
			Progress = Mathf.Clamp01( value );
			ApplyProgress();
		}

		protected virtual void ApplyProgress()
		{
		}
	}
}
