using Quamelor.BaseDALMERA.Data;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Called with the id of a list dropdown and the index of the option chosen.
	/// </summary>
	public delegate void SelectDropdown( Id<DropdownId> id, int index );
}
