using Quamelor.BaseDALMERA.Data;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Marks the ids of the buttons a list spawner hands out.
	/// </summary>
	public sealed class ButtonId : IIdType
	{
	}
}
