using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// Which material replaces the slots that came in with a given material name.
	/// </summary>
	public class MaterialAssignment
	{
		public string InputMaterialName;
		public IdMaterial AssignedMaterial;

		public MaterialAssignment( string inputMaterialName, IdMaterial assignedMaterial )
		{
			InputMaterialName = inputMaterialName;
			AssignedMaterial = assignedMaterial;
		}

		/// <summary>
		/// Input name to assigned material name, resolved in the collection; names it lacks are left
		/// out.
		/// </summary>
		public static List<MaterialAssignment> StringDictionaryToAssignments( Dictionary<string, string> assignments, MaterialLibraryCollection materials )
		{
			List<MaterialAssignment> result = new List<MaterialAssignment>();
			foreach( KeyValuePair<string, string> pair in assignments )
			{
				IdMaterial material = materials.FindMaterial( pair.Value );
				if( material == null )
				{
					DBug.Log( "Material not found: " + pair.Value, "Quamelor.BaseDALMERA.Painter.MaterialAssignment::StringDictionaryToAssignments", VerbosityLevel.Warning );
					continue;
				}
				result.Add( new MaterialAssignment( pair.Key, material ) );
			}
			return result;
		}
	}
}
