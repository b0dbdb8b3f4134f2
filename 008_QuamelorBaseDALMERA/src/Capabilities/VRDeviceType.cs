namespace Quamelor.BaseDALMERA.Capabilities
{
	/// <summary>
	/// The XR headset the device drives, as its controller inputs are named.
	/// </summary>
	public enum VRDeviceType
	{
		NONE,
		VIVE,
		OCULUS,
		FORCEKIT
	}
}
