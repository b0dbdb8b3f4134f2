
/*
 * Makes every tab derived from this class use VerticalTabAdmin's shared instance as its admin.
 */
namespace Quamelor.MilaLin.UI
{
public class BaseVerticalTab : BaseViewerTab
{
	protected override BaseViewerTabAdmin GetTabAdmin()
	{
		return VerticalTabAdmin.Instance;
	}
}
}
