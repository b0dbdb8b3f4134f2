namespace Quamelor.MilaLin.World
{
	/// <summary>
	/// Whether the world grid is shown.
	/// </summary>
	public enum GridStates
	{
		Default,
		Hidden
	}
}
