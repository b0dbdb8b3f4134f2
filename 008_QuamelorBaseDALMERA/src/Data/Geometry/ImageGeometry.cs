using UnityEngine;

namespace Quamelor.BaseDALMERA.Data.Geometry
{
	/// <summary>
	/// An image file as geometry: its name, file, field of view and aspect ratio. A 360 degree
	/// field of view makes it a panorama.
	/// </summary>
	public class ImageGeometry : DataAsset<GeometryId>
	{
		public string GeometryName = "";
		public string FileName = "";
		public float FoV = 0f;
		public float AspectRatio = 0f;

		public void SetFileName( string fileName )
		{
			FileName = fileName;
			if( string.IsNullOrEmpty( GeometryName ) )
			{
				GeometryName = System.IO.Path.GetFileNameWithoutExtension( fileName );
			}
		}

		public string GetFileName()
		{
			return FileName;
		}

		public ImageType GetLocationType()
		{
			return FoV >= 360f ? ImageType.Panorama : ImageType.Normal;
		}

		/// <summary>
		/// The image from its file at full size; null while the file is not there.
		/// </summary>
		public Texture2D LoadTexture_Default()
		{
			if( !System.IO.File.Exists( FileName ) )
			{
				return null;
			}
			Texture2D texture = new Texture2D( 2, 2 );
			return texture.LoadImage( System.IO.File.ReadAllBytes( FileName ) ) ? texture : null;
		}
	}
}
