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

		/// <summary>
		/// A tangent-space normal map of a bump (height) map: the height of a pixel is its
		/// brightness, its slope is taken from its neighbours (wrapping round, as the texture tiles),
		/// and the normal (-slope x, -slope y, 1) is stored as colour (0.5 + n / 2). A flat bump gives
		/// (0.5, 0.5, 1).
		/// </summary>
		public static Texture2D BumpToNormalMap( Texture2D bump )
		{
			int width = bump.width;
			int height = bump.height;
			Color[] source = bump.GetPixels();
			float[] heights = new float[ source.Length ];
			for( int i = 0; i < source.Length; i++ )
			{
				heights[ i ] = 0.299f * source[ i ].r + 0.587f * source[ i ].g + 0.114f * source[ i ].b;
			}

			Color[] normals = new Color[ width * height ];
			for( int y = 0; y < height; y++ )
			{
				for( int x = 0; x < width; x++ )
				{
					float left = heights[ y * width + ( x + width - 1 ) % width ];
					float right = heights[ y * width + ( x + 1 ) % width ];
					float down = heights[ ( ( y + height - 1 ) % height ) * width + x ];
					float up = heights[ ( ( y + 1 ) % height ) * width + x ];
					Vector3 normal = new Vector3( ( left - right ) * 0.5f * BumpStrength, ( down - up ) * 0.5f * BumpStrength, 1f ).normalized;
					normals[ y * width + x ] = new Color( normal.x * 0.5f + 0.5f, normal.y * 0.5f + 0.5f, normal.z * 0.5f + 0.5f, 1f );
				}
			}

			Texture2D normalMap = new Texture2D( width, height, TextureFormat.RGBA32, true, true );
			normalMap.name = bump.name + "_Normal";
			normalMap.wrapMode = bump.wrapMode;
			normalMap.SetPixels( normals );
			normalMap.Apply();
			return normalMap;
		}

		/// <summary>
		/// How steep a bump map's brightness is read: 1 is one pixel of height per step of full
		/// brightness.
		/// </summary>
		public const float BumpStrength = 1f;
	}
}
