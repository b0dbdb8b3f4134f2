/*
 * Model dataslot holding a geometry transform and a maps flag; its JSON adds only the transform,
 * under "TransformData", to the base fields.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.ArchDALMERA.Placeable;


namespace Quamelor.ArchDALMERA.Project.Data
{
	public class ModelDataslot :  BaseDataslot
	{
		[Header("Data")]
		public GeometryTransformData TransformData;
		public bool MapsEnabled = false;

		public override Quamelor.BaseDALMERA.JSON.JSONNode ToJSON()
		{
			JSONNode link				= base.ToJSON();
			link["TransformData"]		= TransformData.ToJSON();
			return link;
		}
		public override void ParseJSON(Quamelor.BaseDALMERA.JSON.JSONNode value)
		{
			base.ParseJSON(value);
			// A new transform instance replaces any existing one before it is filled from JSON.
			TransformData	= ScriptableObject.CreateInstance<GeometryTransformData>();
			TransformData.ParseJSON(value["TransformData"]);
		}

	}
}
