/*
 * Subscription states of a project; None is the default for an unset field.
 */
namespace Quamelor.ArchStructureDALMERA
{
	public enum ProjectSubscriptionStatus
    {
        None,
        DEMO,
        ACTIVE,
        EXPIRED,
        INACTIVE,
        FREE
    }
}
