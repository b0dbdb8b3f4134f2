/*
 * Marker kind for Id<MicrositeId>, distinct from every other id kind.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class MicrositeId : IIdType
	{
	}
}
