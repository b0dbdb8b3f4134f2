/*
 * Marker kind for Id<DataslotId>, distinct from every other id kind.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class DataslotId : IIdType
	{
	}
}
