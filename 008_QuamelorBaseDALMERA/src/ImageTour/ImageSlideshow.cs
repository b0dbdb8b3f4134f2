using System.Collections;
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
	}
}
