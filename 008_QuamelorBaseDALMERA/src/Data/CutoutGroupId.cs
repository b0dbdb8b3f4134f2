/*
 * Marker kind for Id<CutoutGroupId>; it is empty and only tags the id.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class CutoutGroupId : IIdType
	{
	}
}
