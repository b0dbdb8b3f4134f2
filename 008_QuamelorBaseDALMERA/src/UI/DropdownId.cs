using Quamelor.BaseDALMERA.Data;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Marks the ids of the dropdowns a list spawner hands out.
	/// </summary>
	public sealed class DropdownId : IIdType
	{
	}
}
