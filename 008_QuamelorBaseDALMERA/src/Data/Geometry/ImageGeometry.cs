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
	}
}
