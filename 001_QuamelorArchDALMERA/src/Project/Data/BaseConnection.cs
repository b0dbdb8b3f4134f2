/*
 * Describes a connection asset that ties an info id, a dataslot id and a geometry id together. It
 * round-trips these ids through JSON, on top of whatever the DataAsset base writes and reads.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class BaseConnection : DataAsset<ConnectionId>
	{
        [Header("Data")]
		public Id<InfoId> InfoId = Id<InfoId>.Empty;
		public Id<DataslotId> DataslotId = Id<DataslotId>.Empty;
		public Id<GeometryId> GeometryId = Id<GeometryId>.Empty;

		public override JSONNode ToJSON()
		{
			JSONNode node = base.ToJSON();

			node["InfoId"] = InfoId.ToJSON();
			node["DataslotId"] = DataslotId.ToJSON();
			node["GeometryId"] = GeometryId.ToJSON();

			return node;
		}

		public override void ParseJSON(JSONNode value)
		{
			base.ParseJSON(value);

			// Each id is read as an int and then widened to long. The keys must match the ones
			// ToJSON writes.
			InfoId = new Id<InfoId>((long)(int)value["InfoId"]);
			DataslotId = new Id<DataslotId>((long)(int)value["DataslotId"]);
			GeometryId = new Id<GeometryId>((long)(int)value["GeometryId"]);
		}
	}
}
