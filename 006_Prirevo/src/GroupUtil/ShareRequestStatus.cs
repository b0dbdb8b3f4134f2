/*
 * Share request states; None is zero, the default before any status.
 */
namespace Prirevo.GroupUtil
{
	public enum ShareRequestStatus
	{
		None,
		PENDING,
		ACCEPTED,
		REJECTED
	}
}
