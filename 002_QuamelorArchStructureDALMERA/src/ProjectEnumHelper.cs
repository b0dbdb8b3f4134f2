/*
 * A static check for whether a lifecycle status has an approval version: it is true only for
 * APPROVAL and APPROVED.
 */
namespace Quamelor.ArchStructureDALMERA
{
	public class ProjectEnumHelper
	{
        public static bool GetVersionIsAvaillable_Approval( ProjectLifecycleStatus lifecycleStatus )
        {
            return lifecycleStatus == ProjectLifecycleStatus.APPROVAL
                    || lifecycleStatus == ProjectLifecycleStatus.APPROVED;
        }
	}
}
