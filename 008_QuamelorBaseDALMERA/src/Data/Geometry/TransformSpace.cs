namespace Quamelor.BaseDALMERA.Data.Geometry
{
	/// <summary>
	/// The spaces a transform data can be shown in: World places in metres (position, rotation,
	/// display scale); Model and Geometry also take the import scale of the raw geometry.
	/// </summary>
	public enum TransformSpace
	{
		World,
		Model,
		Geometry
	}
}
