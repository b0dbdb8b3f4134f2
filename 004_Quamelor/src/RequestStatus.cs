/// <summary>
/// The state of an approval request as the server names it (PENDING, ACCEPTED, REJECTED).
/// </summary>
public enum RequestStatus
{
	Pending,
	Accepted,
	Rejected
}
