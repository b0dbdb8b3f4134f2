/*
 * Marker kind for Id<GroupId>; it adds no members of its own.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class GroupId : IIdType
	{
	}
}
