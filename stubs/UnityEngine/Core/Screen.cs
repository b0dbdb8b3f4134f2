// Stand-in for the Unity engine's Screen (stubs/UnityEngine): the window's size and mode as
// values. The display is 1920x1080; SetResolution changes the window.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; }
		public static float dpi { get; set; } = 96f;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}
}
