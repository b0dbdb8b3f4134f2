// Stand-in for the Unity engine's SystemInfo (stubs/UnityEngine): this machine's facts.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}

		/// <summary>
		/// Gives the machine name, where Unity gives a generated unique identifier.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName; }
		}

		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static string deviceModel
		{
			get { return RuntimeInformation.OSArchitecture.ToString(); }
		}

		public static DeviceType deviceType
		{
			get { return DeviceType.Desktop; }
		}

		/// <summary>
		/// Fixed here, while Unity reports the actual graphics card.
		/// </summary>
		public static string graphicsDeviceName
		{
			get { return "none"; }
		}

		public static int graphicsMemorySize
		{
			get { return 0; }
		}
	}

	public enum DeviceType
	{
		Unknown,
		Handheld,
		Console,
		Desktop
	}
}
