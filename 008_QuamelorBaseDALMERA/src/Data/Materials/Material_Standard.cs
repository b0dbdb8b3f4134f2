using UnityEngine;

namespace Quamelor.BaseDALMERA.Data.Materials
{
	/// <summary>
	/// A material of the engine's Standard shader, made for a name.
	/// </summary>
	public class Material_Standard
	{
		public const string ShaderName = "Standard";

		public IdMaterial Material;

		public static Material_Standard CreateMaterial( string name )
		{
			Material material = new Material( Shader.Find( ShaderName ) );
			material.name = name;
			return new Material_Standard { Material = new IdMaterial( material ) };
		}
	}
}
