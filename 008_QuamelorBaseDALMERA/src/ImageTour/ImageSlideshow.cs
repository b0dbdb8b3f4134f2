using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Quamelor.BaseDALMERA.ImageTour
{
	/// <summary>
	/// The images of a slide show, loaded from local files.
	/// </summary>
	public class ImageSlideshow
	{
		protected Texture2D[] Images = new Texture2D[ 0 ];

		public Texture2D[] GetImages()
		{
			return Images;
		}

		public IEnumerator Load( MonoBehaviour worldContextObject, string[] paths )
		{
			yield return TextureHelper.LoadTexturesFromFiles_Async( worldContextObject, paths, ( values ) => { Images = values; } );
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
