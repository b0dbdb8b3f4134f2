namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The spawner of a panel that shows a collection of entries side by side (the vertical panel).
	/// </summary>
	public class ListSpawner_Collection : ListSpawner
	{
	}
}
