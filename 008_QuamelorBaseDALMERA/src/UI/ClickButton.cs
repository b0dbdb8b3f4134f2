using Quamelor.BaseDALMERA.Data;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Called with the id of the list button that was clicked.
	/// </summary>
	public delegate void ClickButton( Id<ButtonId> id );
}
