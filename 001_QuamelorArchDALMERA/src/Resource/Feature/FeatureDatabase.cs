using Quamelor.BaseDALMERA.Data;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Resource.Feature
{
	/// <summary>
	/// The features every project can place, by feature id.
	/// </summary>
	public class FeatureDatabase : ScriptableObject
	{
		public DataAssetOrderedDictionary<PlaceableDataId, FeaturePlaceableData> FeaturePlaceableData = new DataAssetOrderedDictionary<PlaceableDataId, FeaturePlaceableData>();
	}
}
