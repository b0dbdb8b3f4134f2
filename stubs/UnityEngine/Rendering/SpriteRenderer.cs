// Stand-in for the Unity engine's SpriteRenderer (stubs/UnityEngine): a sprite and its colour; no drawing.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
