// Stand-in for the Unity engine's Screen (stubs/UnityEngine): there is no window; the screen has a
// fixed size of 1920 x 1080 pixels.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}
}
