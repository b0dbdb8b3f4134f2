/*
 * Marker kind that keeps Id<PlaceablePositionId> apart from other id kinds.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class PlaceablePositionId : IIdType
	{
	}
}
