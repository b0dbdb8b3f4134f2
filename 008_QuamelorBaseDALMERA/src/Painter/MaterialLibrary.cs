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

		/// <summary>
		/// The materials by name, in the library's order; of two with one name the first counts.
		/// </summary>
		public OrderedDictionary<string, IdMaterial> AccessLibrary()
		{
			OrderedDictionary<string, IdMaterial> library = new OrderedDictionary<string, IdMaterial>();
			foreach( IdMaterial material in Materials )
			{
				library.TryAdd( material.Name ?? "", material );
			}
			return library;
		}

		/// <summary>
		/// Takes a new material in and returns the library's material of its name: the one it had
		/// already, else the new one, which gets the next free id when it has none.
		/// </summary>
		public IdMaterial AddMaterial( IdMaterial material )
		{
			IdMaterial known = GetMaterial( material.Name );
			if( known != null )
			{
				return known;
			}
			if( !material.Id.IsValid )
			{
				long next = 0;
				foreach( IdMaterial m in Materials )
				{
					if( m.Id.IsValid && (long)m.Id >= next )
					{
						next = (long)m.Id + 1;
					}
				}
				material.Id = new Id<GeometryId>( next );
			}
			Materials.Add( material );
			return material;
		}

		/// <summary>
		/// Adds the material when the library lacks it, else takes it out; true when it is in now.
		/// </summary>
		public bool ToggleMaterial( IdMaterial material )
		{
			if( Materials.Remove( material ) )
			{
				return false;
			}
			Materials.Add( material );
			return true;
		}
	}
}
