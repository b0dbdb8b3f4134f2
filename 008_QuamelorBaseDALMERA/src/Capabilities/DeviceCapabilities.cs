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
	}
}
