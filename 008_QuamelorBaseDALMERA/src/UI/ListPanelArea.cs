namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// One area of a list panel: its spawner, and whether anything was added to it since the panel
	/// was last cleared.
	/// </summary>
	public class ListPanelArea
	{
		public ListPanelAreaType Type;
		public ListSpawner Spawner;
		public bool IsUsed;

		public ListPanelArea( ListPanelAreaType type, ListSpawner spawner )
		{
			Type = type;
			Spawner = spawner;
		}
	}
}
