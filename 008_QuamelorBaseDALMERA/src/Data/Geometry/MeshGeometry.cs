using System.Collections.Generic;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Data.Geometry
{
	/// <summary>
	/// A piece of geometry made of source meshes, named by their paths in the model bundle.
	/// </summary>
	public class MeshGeometry : DataAsset<GeometryId>
	{
		public List<string> SelectedGeometryPaths = new List<string>();

		/// <summary>
		/// A new object holding a copy of every selected source mesh; paths missing from the sources
		/// are left out.
		/// </summary>
		public GameObject InstantiateMesh( Dictionary<string, GameObject> sourceMeshes )
		{
			GameObject instance = new GameObject( "Geometry_" + Id );
			foreach( string path in SelectedGeometryPaths )
			{
				if( !sourceMeshes.TryGetValue( path, out GameObject source ) || source == null )
				{
					DBug.Log( "Source mesh not found: " + path, "Quamelor.BaseDALMERA.Data.Geometry.MeshGeometry::InstantiateMesh", VerbosityLevel.Warning );
					continue;
				}
				GameObject copy = Object.Instantiate( source, instance.transform );
				copy.name = source.name;
			}
			return instance;
		}
	}
}
