// Stand-in for the Unity engine's XRSettings (stubs/UnityEngine): XR can be switched on only while
// a headset is present (XRDevice); without one it stays off. A headset's eye textures are
// 1440 x 1600 pixels.
namespace UnityEngine.XR
{
	public static class XRSettings
	{
		static bool Enabled;

		public static bool enabled
		{
			get { return Enabled && XRDevice.isPresent; }
			set { Enabled = value && XRDevice.isPresent; }
		}

		public static int eyeTextureWidth
		{
			get { return XRDevice.isPresent ? 1440 : 0; }
		}

		public static int eyeTextureHeight
		{
			get { return XRDevice.isPresent ? 1600 : 0; }
		}
	}
}
