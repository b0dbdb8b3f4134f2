/*
 * Marker kind for Id<LayerGroupId>; it is empty and only tags the id.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class LayerGroupId : IIdType
	{
	}
}
