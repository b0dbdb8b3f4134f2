/*
 * Marker kind that keeps Id<ConnectionId> apart from other id kinds.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class ConnectionId : IIdType
	{
	}
}
