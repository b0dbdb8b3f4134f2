/*
 * Marker kind for Id<InfoId>, the key type of InfoData.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class InfoId : IIdType
	{
	}
}
