namespace Quamelor.BaseDALMERA.Data.Info
{
	/// <summary>
	/// Looks up an info by its id; null when there is none.
	/// </summary>
	public delegate InfoData GetInfoSignature( Id<InfoId> id );
}
