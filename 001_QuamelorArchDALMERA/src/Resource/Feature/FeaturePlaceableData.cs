using Quamelor.ArchDALMERA.Placeable;

namespace Quamelor.ArchDALMERA.Resource.Feature
{
	/// <summary>
	/// A feature of the shared feature library: its prefab's path in the feature bundle.
	/// </summary>
	public class FeaturePlaceableData : BasePlaceableData
	{
		public string Path = "";
	}
}
