namespace Quamelor.ArchDALMERA.Placeable
{
	/// <summary>
	/// What a placeable is placed on: a model's or a layer's geometry, an image, or a list.
	/// </summary>
	public enum PlacementTargetType
	{
		Model,
		Layer,
		Image,
		List
	}
}
