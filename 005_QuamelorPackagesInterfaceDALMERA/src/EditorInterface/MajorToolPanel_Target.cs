/*
 * Target list panel for the major tool panel that only adds location text for its areas.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;


namespace Quamelor.Packages.InterfaceDALMERA.EditorInterface
{
	public class MajorToolPanel_Target: BaseListPanel
	{

		// ------------------------------- methods -------------------------------

		public override string GetAreaLocationDescription( ListPanelAreaType subPanel )
		{
			// Fixed German text for none, borderTop and borderBottom; any other area type falls
			// through to the placeholder.
			switch( subPanel )
			{
				case ListPanelAreaType.none:
					return "<Fenster nicht zugewiesen>";
				case ListPanelAreaType.borderTop:
					return "oben in der Werkzeugleiste";
				case ListPanelAreaType.borderBottom:
					return "unten in der Werkzeugleiste";
			}
			return "<DESCRIPTION MISSING>";
		}

	}
}
