using Quamelor.BaseDALMERA.Data.Info;
using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Shows an info: its name, the first image of its slide show (as soon as it is loaded),
	/// description, facts and links (a link is opened by the scene's link helper, else as a web
	/// address). It stays closed until an info is shown; its close button closes it.
	/// </summary>
	public class InfoPanel : BaseListPanel
	{
		protected InfoData ShownInfo;

		public void ShowPanel( InfoData info )
		{
			ShownInfo = info;
			ClearPanel();
			StartList( info.DisplayName );
			ListPanelSpawner spawner = GetSpawner( ListPanelAreaType.Body_Default );
			spawner.AddTitle( info.DisplayName );
			ListDisplay slides = spawner.AddText( string.Empty );
			slides.name = "Images";
			slides.SetTexture( info.GetSlideShow().GetFirstImage() );
			info.GetSlideShow().EnterRefreshCallback( delegate
			{
				if( ShownInfo == info && slides != null )
				{
					slides.SetTexture( info.GetSlideShow().GetFirstImage() );
				}
			} );
			if( !string.IsNullOrEmpty( info.Description ) )
			{
				spawner.AddText( info.Description );
			}
			foreach( FactData fact in info.Facts )
			{
				spawner.AddText( string.IsNullOrEmpty( fact.Category ) ? fact.Text : fact.Category + ": " + fact.Text );
			}
			foreach( LinkData link in info.Links )
			{
				string address = link.Address;
				spawner.AddButton( "\uF0C1", link.Label, delegate { OpenLink( address ); } );
			}
			SetCloseCallback( ClosePanel );
		}

		protected void OpenLink( string address )
		{
			BaseLinkHelper helper = FindObjectOfType<BaseLinkHelper>();
			if( helper == null )
			{
				Application.OpenURL( address );
				return;
			}
			helper.OpenLink( address );
		}

		private static InfoPanel _inst;

		public static InfoPanel Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<InfoPanel>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( InfoPanel ).ToString() ).AddComponent<InfoPanel>();
				}
				return _inst;
			}
		}

		/// <summary>
		/// Empties and closes the panel.
		/// </summary>
		public void ClearLayer()
		{
			ClearPanel();
			ClosePanel();
		}

		/// <summary>
		/// Loads the images of the info shown again, from paths below the local cache, into its
		/// slide show.
		/// </summary>
		public void UpdateSlideshow( string[] paths )
		{
			if( ShownInfo == null )
			{
				return;
			}
			StartCoroutine( ShownInfo.GetSlideShow().Load( this, PathsLocal.CombinePathArray( PathsLocal.GetCACHE(), paths ) ) );
		}
	}
}
