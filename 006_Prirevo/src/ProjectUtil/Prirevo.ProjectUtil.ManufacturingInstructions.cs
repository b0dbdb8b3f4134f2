/*
 * Holds a manufacturing status message, an upload timestamp, a layer division string and a site
 * reference as a Unity ScriptableObject, and round-trips them through JSON files. SaveToFile
 * stamps the date and writes the ToJSON text, while LoadFromFile reads a file back through
 * ParseJSON.
 */
using System;
using System.IO;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Globalization;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Prirevo.ProjectUtil
{
	public class ManufacturingInstructions : ScriptableObject, IJSONSerializable
	{
		[Header("Stats")]
		public string ProgressMessage = ManufacturingStatus.Open.ToString();
		public DateTime UploadDate = DateTime.Now;

		public void SetLayerDivision(string value)
		{
			LayerDivision = value;
		}
		public string LayerDivision = "";

		public SiteReference SiteReference;

		public void ApplyDate()
		{
			UploadDate = DateTime.Now;
		}

		public void SaveToFile(string path)
		{
			ApplyDate();
			
			if (!File.Exists(path))
			{
				File.Create(path).Close();
			}
			File.WriteAllText(path, ToJSON().ToString());
		}
		public JSONNode ToJSON()
		{
			JSONNode result = JSONNode.Empty();
			// JsonUtility does not serialize DateTime fields, so UploadDate is added as a string
			// below. The same "de-CH" culture call is made here and in ParseJSON, right before the
			// date is converted.
			result = JSONNode.Parse(JsonUtility.ToJson(this));
			Culture.ApplyCulture("de-CH");
			result["UploadDate"] = UploadDate.ToString();
			result["SiteReference_HumanReadable"] = SiteReference.ToString();
			return result;
		}

		public void ParseJSON(string value)
		{
			ParseJSON(JSONNode.Parse(value));
		}
		public void ParseJSON(JSONNode value)
		{
			JsonUtility.FromJsonOverwrite(value.ToString(), this);
			Culture.ApplyCulture("de-CH");
			// If the string does not parse, TryParse sets UploadDate to DateTime.MinValue rather
			// than keeping the value it had.
			DateTime.TryParse((string)value["UploadDate"], out UploadDate);
		}
		
		public static ManufacturingInstructions LoadFromFile(string path)
		{
			ManufacturingInstructions manufacturingInstructions = CreateInstance<ManufacturingInstructions>();
			if (!File.Exists(path))
			{
				// A missing file is not an error: the caller gets a fresh instance with default
				// values.
				return manufacturingInstructions;
			}
			string manufacturingInstructionsString = File.ReadAllText(path);
			manufacturingInstructions.ParseJSON(manufacturingInstructionsString);
			return manufacturingInstructions;
		}

		public void SetProgressMessage(ManufacturingStatus status)
		{
			ProgressMessage = status.ToString();
		}
	}
}
