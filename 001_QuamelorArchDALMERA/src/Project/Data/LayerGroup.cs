/*
 * A layer group data asset with a display name and a linked flag.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class LayerGroup : DataAsset<LayerGroupId>
	{
        [Header("Data")]
		public string DisplayName = null;
		public bool IsLinked = false;

		/// <summary>
		/// Both JSON overrides only call the base, so neither field is written or read here.
		/// </summary>
		public override JSONNode ToJSON()
		{
			return base.ToJSON();
		}

		public override void ParseJSON(JSONNode value)
		{
			base.ParseJSON(value);
		}
	}
}
