using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data.Materials;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// The libraries materials can be taken from, searched in the order they were added.
	/// </summary>
	public class MaterialLibraryCollection
	{
		public List<EditableMaterialLibrary> Libraries = new List<EditableMaterialLibrary>();

		public void AddLibrary( EditableMaterialLibrary library )
		{
			Libraries.Add( library );
		}

		public void AddCollection( MaterialLibraryCollection collection )
		{
			if( collection == null )
			{
				return;
			}
			Libraries.AddRange( collection.Libraries );
		}

		/// <summary>
		/// The first material of that name in any library; null when there is none.
		/// </summary>
		public IdMaterial FindMaterial( string name )
		{
			foreach( EditableMaterialLibrary library in Libraries )
			{
				IdMaterial material = library.Library == null ? null : library.Library.GetMaterial( name );
				if( material != null )
				{
					return material;
				}
			}
			return null;
		}
	}
}
