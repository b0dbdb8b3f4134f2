/*
 * Marker kind for Id<UniqueCutoutGroupId>, not interchangeable with Id<CutoutGroupId>.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class UniqueCutoutGroupId : IIdType
	{
	}
}
