using Quamelor.BaseDALMERA.Delegates;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A panel that list UIs draw into: it is cleared, shown with a title, filled area by area
	/// through its spawners, and calls its close callback when the user closes it.
	/// </summary>
	public interface IListPanel
	{
		void ShowPanel( string title, string icon = "" );

		void ClearPanel();

		ListPanelSpawner GetSpawner( ListPanelAreaType area = ListPanelAreaType.Body_Default );

		void SetCloseCallback( Raise callback );
	}
}
