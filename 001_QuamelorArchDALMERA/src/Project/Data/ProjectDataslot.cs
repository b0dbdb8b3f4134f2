/*
 * Project-level dataslot carrying the geo transform, a full-load flag, material name assignments
 * and preview data; its JSON adds only the geo and preview data to the base fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class ProjectDataslot : BaseDataslot
	{
		
		[Header("Data")]
		public GeoTransformData GeoData;
		public bool ForceFullLoad = false;
		public Dictionary<string,string> MaterialAssignments = new Dictionary<string, string>();
		public PreviewData PreviewData;


		public override Quamelor.BaseDALMERA.JSON.JSONNode ToJSON()
		{
			JSONNode link				= base.ToJSON();
			link["GeoData"]				= GeoData.ToJSON();
			link["PreviewData"]			= PreviewData.ToJSON();
			return link;
		}
		
		public override void ParseJSON(Quamelor.BaseDALMERA.JSON.JSONNode value)
		{
			base.ParseJSON(value);
			// Both objects are created anew before parsing, replacing those that
			// ProjectDatabase.SetUp assigned.
			GeoData	= ScriptableObject.CreateInstance<GeoTransformData>();
			GeoData.ParseJSON(value["GeoData"]);
			this.PreviewData	= ScriptableObject.CreateInstance<PreviewData>();
			this.PreviewData.ParseJSON(value["PreviewData"]);
		}
	}
}
