// Stand-in for the Unity engine's Canvas (stubs/UnityEngine/UI): a disabled canvas draws nothing,
// so the console neither shows nor clicks what lies under it.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}
}
