using UnityEngine.EventSystems;

namespace Quamelor.BaseDALMERA.Interface.Style
{
	/// <summary>
	/// Styles a text as selected or not (the window icon shows the fullscreen state).
	/// </summary>
	public class SelectableTextStylist : UIBehaviour
	{
		public bool IsSelected { get; set; }
	}
}
