namespace Quamelor.BaseDALMERA.Data.Geometry
{
	/// <summary>
	/// Looks up an image geometry by its id; null when there is none.
	/// </summary>
	public delegate ImageGeometry GetImageGeometrySignature( Id<GeometryId> id );
}
