using Quamelor.BaseDALMERA.Data;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Called with the id of a list toggle and whether it is now selected.
	/// </summary>
	public delegate void SelectButton( Id<ButtonId> id, bool isSelected );
}
