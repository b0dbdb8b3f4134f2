/*
 * Gives a placed feature its visible object. SetUp passes everything to the base class, names the
 * object and then calls Build, which asks the shared FeatureLibrary for the prefab and
 * instantiates it under ContentTransform.
 */
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.BaseDALMERA.Data.Info;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Resource.Feature
{
	/// <summary>
	/// A placed feature: the feature's prefab, instantiated in the content transform.
	/// </summary>
	public class FeatureInstance : PlaceableInstance<FeaturePlaceableData>
	{
		protected GameObject FeatureObject;

		public override void SetUp(PlacementTargetType type, BasePlaceablePosition position, FeaturePlaceableData data, GetInfoSignature infoGetter)
		{
			base.SetUp(type, position, data, infoGetter);
			this.gameObject.name = "Feature";
			Build();
		}

		protected override void Build()
		{
			base.Build();
			GameObject prefab = FeatureLibrary.Instance.GetPrefab(PlaceableData);
			// If the bundle lacks the prefab, or there is no bundle, FeatureObject stays null and
			// the instance shows nothing of its own.
			if (prefab != null)
			{
				FeatureObject = Instantiate(prefab, ContentTransform, false);
			}
		}
	}
}
