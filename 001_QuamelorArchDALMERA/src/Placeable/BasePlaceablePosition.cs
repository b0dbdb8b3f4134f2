/*
 * Records which placeable data a position places and on which placement layer, and writes both ids
 * to JSON and back beside the base asset fields; image and mesh positions call these overrides
 * first, then add their own keys.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.ArchDALMERA.Placeable
{
	/// <summary>
	/// One place of a placeable: which data is placed, on which placement layer.
	/// </summary>
	public class BasePlaceablePosition : DataAsset<PlaceablePositionId>
	{
		public Id<PlaceableDataId> DataId = Id<PlaceableDataId>.Empty;
		public Id<PlacementLayerId> PlacementLayerId = Id<PlacementLayerId>.Empty;

		public override JSONNode ToJSON()
		{
			JSONNode node = base.ToJSON();
			// These key names must match the ones ParseJSON reads, or saved positions lose their
			// ids.
			node["DataId"] = DataId.ToJSON();
			node["PlacementLayerId"] = PlacementLayerId.ToJSON();
			return node;
		}

		public override void ParseJSON(JSONNode value)
		{
			base.ParseJSON(value);
			DataId = Id<PlaceableDataId>.FromJSON(value["DataId"]);
			PlacementLayerId = Id<PlacementLayerId>.FromJSON(value["PlacementLayerId"]);
		}
	}
}
