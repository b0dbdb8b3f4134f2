/*
 * Layer connection that adds a parent model connection id, a layer group id and two flags to the
 * base connection; its JSON adds only the two ids to the base fields.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class LayerConnection : BaseConnection
	{
		[Header("Data")]
		public Id<ConnectionId> ParentModel = Id<ConnectionId>.Empty;
		public Id<LayerGroupId> GroupId = Id<LayerGroupId>.Empty;
		public bool				StartsEnabled = true;
		public bool				NodeTransitionEnabled = true;

		public override Quamelor.BaseDALMERA.JSON.JSONNode ToJSON()
		{
			JSONNode link				= base.ToJSON();
			link["ParentModel"]			= ParentModel.ToJSON();
			link["GroupId"]				= GroupId.ToJSON();
			return link;
		}

		public override void ParseJSON(Quamelor.BaseDALMERA.JSON.JSONNode value)
		{
			base.ParseJSON(value);
			// Each id is read by casting the JSON node to long and wrapping the result.
			ParentModel			= new Id<ConnectionId>((long)value["ParentModel"]);
			GroupId				= new Id<LayerGroupId>((long)value["GroupId"]);
		}


	}
}
