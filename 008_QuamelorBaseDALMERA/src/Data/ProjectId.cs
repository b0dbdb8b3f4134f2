/*
 * Marker kind for Id<ProjectId>, distinct from every other id kind.
 */
namespace Quamelor.BaseDALMERA.Data
{
	public sealed class ProjectId : IIdType
	{
	}
}
