namespace Quamelor.MilaLin.World
{
	/// <summary>
	/// The look of a project pin.
	/// </summary>
	public enum PinType
	{
		Building,
		Route
	}
}
