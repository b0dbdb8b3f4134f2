/*
 * Marker kind that keeps Id<ImageLocationId> apart from other id kinds.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class ImageLocationId : IIdType
	{
	}
}
