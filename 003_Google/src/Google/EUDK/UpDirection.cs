namespace Google.EUDK
{
	/// <summary>
	/// The axis the native plug-in takes as up, by its number in the GeoView: 0 is the x axis, 1
	/// the y axis, 2 the z axis.
	/// </summary>
	public enum UpDirection
	{
		X = 0,
		Y = 1,
		Z = 2
	}
}
