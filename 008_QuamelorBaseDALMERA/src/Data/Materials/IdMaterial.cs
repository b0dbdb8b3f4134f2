using UnityEngine;

namespace Quamelor.BaseDALMERA.Data.Materials
{
	/// <summary>
	/// A material with the id and name it is known by in a library.
	/// </summary>
	public class IdMaterial
	{
		public Material Material;
		public string Name;
		public Id<GeometryId> Id = Id<GeometryId>.Empty;

		public IdMaterial( Material material )
		{
			Material = material;
			Name = material == null ? "" : material.name;
		}

		public IdMaterial( Material material, Id<GeometryId> id ) : this( material )
		{
			Id = id;
		}
	}
}
