using System.Collections.Generic;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The tools of a tool panel, area by area, in the order they were set.
	/// </summary>
	public class ToolPanelContent
	{
		protected readonly List<KeyValuePair<ListPanelAreaType, ToolButton[]>> AreaButtons = new List<KeyValuePair<ListPanelAreaType, ToolButton[]>>();

		/// <summary>
		/// Replaces the tools of that area.
		/// </summary>
		public void SetAreaButtons( ListPanelAreaType area, ToolButton[] buttons )
		{
			AreaButtons.RemoveAll( pair => pair.Key == area );
			AreaButtons.Add( new KeyValuePair<ListPanelAreaType, ToolButton[]>( area, buttons ) );
		}

		public List<KeyValuePair<ListPanelAreaType, ToolButton[]>> GetAreaButtons()
		{
			return new List<KeyValuePair<ListPanelAreaType, ToolButton[]>>( AreaButtons );
		}
	}
}
