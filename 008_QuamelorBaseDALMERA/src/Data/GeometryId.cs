/*
 * Marker kind for Id<GeometryId>, used by ImageGeometry, MeshGeometry and IdMaterial.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class GeometryId : IIdType
	{
	}
}
