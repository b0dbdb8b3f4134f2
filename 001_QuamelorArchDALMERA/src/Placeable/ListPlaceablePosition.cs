namespace Quamelor.ArchDALMERA.Placeable
{
	/// <summary>
	/// A place in a list: only which data, on which layer.
	/// </summary>
	public class ListPlaceablePosition : BasePlaceablePosition
	{
	}
}
