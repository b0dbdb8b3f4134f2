/*
 * Project lifecycle stages; Unknown comes first, so an unset field reads Unknown.
 */
namespace Quamelor.ArchStructureDALMERA
{
	public enum ProjectLifecycleStatus
	{
		Unknown,
		RELEASED,
		APPROVAL,
		APPROVED,
		UPDATE
	}
}
