using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;

namespace Quamelor.BaseDALMERA.ImageTour
{
	/// <summary>
	/// The images of a slide show, loaded from local files. Whoever entered a refresh callback is
	/// told when the images are loaded (or after each image, while they load one by one).
	/// </summary>
	public class ImageSlideshow
	{
		protected Texture2D[] Images = new Texture2D[ 0 ];
		protected readonly List<Raise> RefreshCallbacks = new List<Raise>();

		public Texture2D[] GetImages()
		{
			return Images;
		}

		public bool GetHasLoadedImages()
		{
			return Images.Any( image => image != null );
		}

		public Texture2D GetFirstImage()
		{
			return Images.FirstOrDefault( image => image != null );
		}

		/// <summary>
		/// True when every file is there.
		/// </summary>
		public bool GetLoadingPossible( string[] paths )
		{
			return paths.All( File.Exists );
		}

		public void EnterRefreshCallback( Raise callback )
		{
			RefreshCallbacks.Add( callback );
		}

		public IEnumerator Load( MonoBehaviour worldContextObject, string[] paths )
		{
			yield return Load( worldContextObject, paths, false );
		}

		public IEnumerator Load( MonoBehaviour worldContextObject, string[] paths, bool refreshEachImage )
		{
			Images = new Texture2D[ paths.Length ];
			for( int i = 0; i < paths.Length; i++ )
			{
				int index = i;
				yield return TextureHelper.LoadTexturesFromFiles_Async( worldContextObject, new[] { paths[ i ] }, ( values ) => { Images[ index ] = values[ 0 ]; } );
				if( refreshEachImage )
				{
					Refresh();
				}
			}
			if( !refreshEachImage || paths.Length == 0 )
			{
				Refresh();
			}
		}

		protected void Refresh()
		{
			foreach( Raise callback in RefreshCallbacks.ToArray() )
			{
				callback();
			}
		}

		/// <summary>
		/// Shows textures that are at hand; those that are no Texture2D are left out.
		/// </summary>
		public void Load( Texture[] textures )
		{
			List<Texture2D> images = new List<Texture2D>();
			foreach( Texture texture in textures )
			{
				if( texture is Texture2D image )
				{
					images.Add( image );
				}
			}
			Images = images.ToArray();
		}
	}
}
