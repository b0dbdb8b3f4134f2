using System.Collections;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The loading screen. Each StartLoading opens it under a screen name and each StopLoading
	/// with that name closes one of them; the screen shows while any is open, with the latest
	/// title, phase, icon and progress, each in a Text on the screen.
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

		protected Text TitleText;
		protected Text PhaseText;
		protected Text ProgressText;

		/// <summary>
		/// The screen shows only while a loading is open.
		/// </summary>
		protected void Awake()
		{
			ShowState();
			Screen.SetActive( OpenScreens.Count > 0 );
		}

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
			ShowState();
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
			ShowState();
			DBug.Log( phase, "Quamelor.BaseDALMERA.UI.BaseLoadingScreen::AddPhase", VerbosityLevel.Info );
		}

		public void SetPhaseIcon( string icon )
		{
			PhaseIcon = icon;
			ShowState();
		}

		public void SetProgress( float value )
		{
			Progress = Mathf.Clamp01( value );
			ShowState();
			ApplyProgress();
		}

		protected virtual void ApplyProgress()
		{
		}

		protected void ShowState()
		{
			if( TitleText == null )
			{
				TitleText = AddText( "Title" );
				PhaseText = AddText( "Phase" );
				ProgressText = AddText( "Progress" );
			}
			TitleText.text = Title;
			PhaseText.text = string.IsNullOrEmpty( PhaseIcon ) ? Phase : PhaseIcon + " " + Phase;
			ProgressText.text = Mathf.RoundToInt( Progress * 100f ) + " %";
		}

		protected Text AddText( string childName )
		{
			GameObject child = new GameObject( childName );
			child.transform.SetParent( Screen.transform, false );
			return child.AddComponent<Text>();
		}

		/// <summary>
		/// How long a timed loading shows at the least, so the screen is seen before what it covers
		/// changes.
		/// </summary>
		public float MinimumTimedDuration = 0.5f;

		/// <summary>
		/// Opens the loading screen and ends once it has shown for the minimum time; stopping it is
		/// up to the caller, as with StartLoading.
		/// </summary>
		public IEnumerator StartLoadingTimed( string title = "lädt", string screenName = "unknown" )
		{
			StartLoading( title, screenName );
			yield return new WaitForSeconds( MinimumTimedDuration );
		}
	}
}
