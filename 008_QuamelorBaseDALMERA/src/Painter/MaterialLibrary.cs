using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Materials;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// A named set of materials, each with an id.
	/// </summary>
	public class MaterialLibrary : ScriptableObject
	{
		public string LibraryName = "";
		public List<IdMaterial> Materials = new List<IdMaterial>();

		/// <summary>
		/// The materials of an asset bundle, numbered in the bundle's order.
		/// </summary>
		public static MaterialLibrary CreateInstanceFromAssetBundle( AssetBundle bundle )
		{
			MaterialLibrary library = CreateInstance<MaterialLibrary>();
			Material[] materials = bundle.LoadAllAssets<Material>();
			for( int i = 0; i < materials.Length; i++ )
			{
				library.Materials.Add( new IdMaterial( materials[ i ], new Id<GeometryId>( i ) ) );
			}
			return library;
		}

		public IdMaterial GetMaterial( string name )
		{
			return Materials.Find( m => m.Name == name );
		}
	}
}
