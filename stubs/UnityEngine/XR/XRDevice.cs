// Stand-in for the Unity engine's XRDevice (stubs/UnityEngine): a headset is present only when the
// setting UNITY_XR_DEVICE names one (its model, e.g. "HTC Vive Pro"); without it there is none.
using System;

namespace UnityEngine.XR
{
	public static class XRDevice
	{
		/// <summary>The setting that names the headset.</summary>
		public const string Setting = "UNITY_XR_DEVICE";

		public static bool isPresent
		{
			get { return model.Length > 0; }
		}

		/// <summary>The display's refresh rate: 90 Hz for a headset, 0 without one.</summary>
		public static float refreshRate
		{
			get { return isPresent ? 90f : 0f; }
		}

		public static string model
		{
			get { return (Environment.GetEnvironmentVariable(Setting) ?? "").Trim(); }
		}
	}
}
