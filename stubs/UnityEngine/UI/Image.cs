// Stand-in for the Unity engine's Image and RawImage (stubs/UnityEngine/UI): a coloured area and a
// shown texture, kept as values.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public float fillAmount { get; set; } = 1f;

		public Sprite sprite { get; set; }
		public float alphaHitTestMinimumThreshold { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}
}
