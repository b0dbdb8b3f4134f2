using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Placeable
{
	/// <summary>
	/// A place on another image: the image location it is shown in, and where on it.
	/// </summary>
	public class ImagePlaceablePosition : BasePlaceablePosition
	{
		public Id<PlaceableDataId> ParentImageLocation = Id<PlaceableDataId>.Empty;
		public Vector3 Position = Vector3.zero;
		public Quaternion Rotation = Quaternion.identity;

		public override JSONNode ToJSON()
		{
			JSONNode node = base.ToJSON();
			node["ParentImageLocation"] = ParentImageLocation.ToJSON();
			return node;
		}

		public override void ParseJSON(JSONNode value)
		{
			base.ParseJSON(value);
			ParentImageLocation = Id<PlaceableDataId>.FromJSON(value["ParentImageLocation"]);
		}
	}
}
