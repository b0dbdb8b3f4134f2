// Stand-in for the Unity engine's Graphic and MaskableGraphic (stubs/UnityEngine/UI): a drawn UI
// element, kept as its colour; nothing is rendered.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}
}
