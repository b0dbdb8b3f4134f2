/*
 * Marker kind for Id<PlaceableDataId>; it holds no data or behaviour.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class PlaceableDataId : IIdType
	{
	}
}
