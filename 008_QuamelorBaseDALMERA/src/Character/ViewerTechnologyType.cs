namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// How the viewer is seen: on the screen in first person, or through an XR headset.
	/// </summary>
	public enum ViewerTechnologyType
	{
		FirstPerson,
		Xr
	}
}
