// Stand-in for the Unity engine's XRDevice (stubs/UnityEngine): no headset is present.
namespace UnityEngine.XR
{
	public static class XRDevice
	{
		public static bool isPresent
		{
			get { return false; }
		}

		public static float refreshRate
		{
			get { return 0f; }
		}

		public static string model
		{
			get { return ""; }
		}
	}
}
