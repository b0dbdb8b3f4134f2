namespace Quamelor.BaseDALMERA.Data.Databasing
{
	/// <summary>
	/// Looks up the controller of a connection; null when there is none.
	/// </summary>
	public delegate C GetControllerDelegate<C>( Id<ConnectionId> id );
}
