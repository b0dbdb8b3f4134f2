using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Placeable
{
	/// <summary>
	/// A place on a model or layer: the root transform in the target's world space and the
	/// content transform below it.
	/// </summary>
	public class MeshPlaceablePosition : BasePlaceablePosition
	{
		public GeometryTransformData RootTransform;
		public GeometryTransformData ContentTransform;

		public override JSONNode ToJSON()
		{
			JSONNode node = base.ToJSON();
			node["RootTransform"] = RootTransform == null ? JSONNode.Empty() : RootTransform.ToJSON();
			node["ContentTransform"] = ContentTransform == null ? JSONNode.Empty() : ContentTransform.ToJSON();
			return node;
		}

		public override void ParseJSON(JSONNode value)
		{
			base.ParseJSON(value);
			RootTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
			RootTransform.ParseJSON(value["RootTransform"]);
			ContentTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
			ContentTransform.ParseJSON(value["ContentTransform"]);
		}
	}
}
