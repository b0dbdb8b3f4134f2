/*
 * Target list panel for minor tools that clears the major panel's active tool when it closes and
 * supplies location text for its areas.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;


namespace Quamelor.Packages.InterfaceDALMERA.EditorInterface
{
	public class MinorToolPanel_Target: BaseListPanel
	{
		[Header( "Connections" )]
		public MajorToolPanel MajorToolPanel;


		public override void ClosePanel()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.MinorToolPanel_Target::ClosePanel", VerbosityLevel.Verbose, false );

			base.ClosePanel();

			// Runs after the base close, so closing this target also leaves no major tool active.
			this.MajorToolPanel.ClearActiveTool();
		}

		public override string GetAreaLocationDescription( ListPanelAreaType subPanel )
		{
			// Only none and borderTop have text; borderBottom and any other type get the
			// placeholder.
			switch( subPanel )
			{
				case ListPanelAreaType.none:
				return "<Fenster nicht zugewiesen>";
				case ListPanelAreaType.borderTop:
					return "in den Tabs des aktiven Werkzeuges";
			}
			return "<DESCRIPTION MISSING>";
		}

	}
}
