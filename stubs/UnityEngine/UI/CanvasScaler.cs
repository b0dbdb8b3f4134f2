// Stand-in for the Unity engine's CanvasScaler (stubs/UnityEngine/UI): its settings as values;
// nothing is scaled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode
		{
			ConstantPixelSize,
			ScaleWithScreenSize,
			ConstantPhysicalSize
		}

		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public float matchWidthOrHeight { get; set; }
		public float referencePixelsPerUnit { get; set; } = 100f;
	}
}
