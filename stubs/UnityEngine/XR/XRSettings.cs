// Stand-in for the Unity engine's XRSettings (stubs/UnityEngine): this machine has no headset, so
// XR is off.
namespace UnityEngine.XR
{
	public static class XRSettings
	{
		public static bool enabled { get; set; }
		public static int eyeTextureWidth { get; set; }
		public static int eyeTextureHeight { get; set; }
	}
}
