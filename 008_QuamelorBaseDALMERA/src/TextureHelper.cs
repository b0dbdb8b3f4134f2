using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Quamelor.BaseDALMERA
{
	public static class TextureHelper
	{
		/// <summary>
		/// Loads image files one a frame; a file that is missing or no image leaves null in its slot.
		/// </summary>
		public static IEnumerator LoadTexturesFromFiles_Async( MonoBehaviour worldContextObject, string[] paths, Action<Texture2D[]> callback )
		{
			Texture2D[] result = new Texture2D[ paths.Length ];
			for( int i = 0; i < paths.Length; i++ )
			{
				if( File.Exists( paths[ i ] ) )
				{
					Texture2D texture = new Texture2D( 2, 2 );
					if( texture.LoadImage( File.ReadAllBytes( paths[ i ] ) ) )
					{
						texture.name = Path.GetFileName( paths[ i ] );
						result[ i ] = texture;
					}
				}
				yield return null;
			}
			callback?.Invoke( result );
		}
	}
}
