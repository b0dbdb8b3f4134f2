/*
 * Marker kind for Id<PlacementLayerId>; it is empty and only tags the id.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class PlacementLayerId : IIdType
	{
	}
}
