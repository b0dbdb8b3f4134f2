/*
 * Preview settings: a colour and a source connection id. Unity's JsonUtility serializes them, and
 * then the id key is replaced by the id's own JSON form.
 */
using UnityEngine;


using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class PreviewData : ScriptableObject, IJSONSerializable
	{
		[Header("Data")]
		public Color Color = Color.magenta;
		public Id<ConnectionId> SourceTransformModel = Id<ConnectionId>.Empty;

		public JSONNode ToJSON()
		{
			// Clear node
			JSONNode node = JSONNode.Empty();

			// Write Json
			JSONNode commonNode = JSONNode.Parse(JsonUtility.ToJson(this));

			// Overwrite with custom data
			commonNode["SourceTransformModel"] = SourceTransformModel.ToJSON();

			return commonNode;
		}

		public void ParseJSON(JSONNode value)
		{
			// FromJsonOverwrite fills the fields first. The id is then rebuilt from the same key,
			// read as an int.
			JsonUtility.FromJsonOverwrite(value.ToString(), this);

			SourceTransformModel = new Id<ConnectionId>((long)(int)value["SourceTransformModel"]);
		}
	}
}
