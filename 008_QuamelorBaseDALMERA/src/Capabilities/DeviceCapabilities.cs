using UnityEngine;

namespace Quamelor.BaseDALMERA.Capabilities
{
	/// <summary>
	/// What the device can do; a low-end device loads less.
	/// </summary>
	public class DeviceCapabilities
	{
		private static DeviceCapabilities _inst;

		public static DeviceCapabilities Instance
		{
			get
			{
				if( _inst == null )
				{
					_inst = new DeviceCapabilities();
				}
				return _inst;
			}
		}

		public const int LowRAMMegabytes = 4096;

		public bool GetLowRAM()
		{
			return SystemInfo.systemMemorySize < LowRAMMegabytes;
		}

		public bool GetLowEnd()
		{
			return GetLowRAM() || SystemInfo.processorCount < 2;
		}

		public bool GetCam()
		{
			return WebCamTexture.devices.Length > 0;
		}

		/// <summary>
		/// The headset by the name of the loaded XR device; none while no headset is present.
		/// </summary>
		public VRDeviceType GetVRType()
		{
			if( !UnityEngine.XR.XRDevice.isPresent )
			{
				return VRDeviceType.NONE;
			}
			string model = UnityEngine.XR.XRDevice.model.ToLowerInvariant();
			if( model.Contains( "vive" ) )
			{
				return VRDeviceType.VIVE;
			}
			if( model.Contains( "oculus" ) || model.Contains( "rift" ) )
			{
				return VRDeviceType.OCULUS;
			}
			return VRDeviceType.FORCEKIT;
		}
	}
}
