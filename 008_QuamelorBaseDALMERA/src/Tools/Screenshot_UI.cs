using System.Collections;
using System.IO;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Tools
{
	/// <summary>
	/// The screenshot tool's screen in the list panel it is set up with: taking a picture reads the
	/// screen at the end of the frame and saves it as a PNG file in the OUT folder's Screenshots
	/// folder; the screen then names the file.
	/// </summary>
	public class Screenshot_UI : BaseListUI
	{
		private static Screenshot_UI _inst;

		public static Screenshot_UI Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<Screenshot_UI>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( Screenshot_UI ).ToString() ).AddComponent<Screenshot_UI>();
				}
				return _inst;
			}
		}

		protected string LastFile = "";

		public void Open()
		{
			ListPanel.ClearPanel();
			ListPanel.ShowPanel( "Screenshot", "\uF030" );
			ListPanel.GetSpawner().AddText( "Speichert ein Bild des Bildschirms als PNG-Datei." );
			ListPanel.GetSpawner().AddButton( "\uF030", "Bild aufnehmen", OnClickCapture );
			if( LastFile.Length > 0 )
			{
				ListPanel.GetSpawner().AddSpacer();
				ListPanel.GetSpawner().AddText( "Gespeichert: " + Path.GetFileName( LastFile ) );
			}
		}

		public static string GetFolder()
		{
			return PathsLocal.Ensure( PathsLocalShared.GetOUT() + "/Screenshots" );
		}

		//  INTERACTION

		protected void OnClickCapture()
		{
			StartCoroutine( Capture() );
		}

		//  CAPTURE

		/// <summary>
		/// Waits until the frame is drawn, reads the whole screen and writes it under the time it
		/// was taken; a second picture in the same second gets a number.
		/// </summary>
		protected IEnumerator Capture()
		{
			yield return new WaitForEndOfFrame();

			Texture2D picture = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
			picture.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0 );
			picture.Apply();

			string name = GetFolder() + "/Screenshot_" + System.DateTime.Now.ToString( "yyyy-MM-dd_HH-mm-ss" );
			string file = name + ".png";
			for( int i = 2; File.Exists( file ); i++ )
			{
				file = name + "_" + i + ".png";
			}
			File.WriteAllBytes( file, picture.EncodeToPNG() );
			Destroy( picture );

			LastFile = file;
			DBug.Log( file, D.FUNC_NAME, D.INFO );
			Open();
		}
	}
}
