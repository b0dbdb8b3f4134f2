/*
 * Delegate type for a callback that is handed a UiNodeType.
 */
namespace Quamelor.MilaLin.UI
{
	public delegate void SetUiNodeType(UiNodeType type);
}
