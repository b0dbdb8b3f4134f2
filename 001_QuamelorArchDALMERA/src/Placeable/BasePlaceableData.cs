using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.ArchDALMERA.Placeable
{
	/// <summary>
	/// What is placed, independent of where: the info it shows.
	/// </summary>
	public class BasePlaceableData : DataAsset<PlaceableDataId>
	{
		public Id<InfoId> Info = Id<InfoId>.Empty;

		public override JSONNode ToJSON()
		{
			JSONNode node = base.ToJSON();
			node["Info"] = Info.ToJSON();
			return node;
		}

		public override void ParseJSON(JSONNode value)
		{
			base.ParseJSON(value);
			Info = Id<InfoId>.FromJSON(value["Info"]);
		}
	}
}
