/*
 * A Unity asset describing one microsite, serialized through the DataAsset base with the id added
 * on top. ToJSON writes the id as text under "id", and ParseJSON reads it back with AsLong, so the
 * round trip relies on the id printing as plain digits.
 */
using System;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.ArchStructureDALMERA
{
	/// <summary>
	/// ScriptableObject for microsite definition in the Archtructure administration interface.
	/// </summary>
	[CreateAssetMenu( menuName = "Microsite/" )]
	public class MicrositeMetadata : DataAsset<MicrositeId>
	{
		public string		micrositeName	= "";
		public string		contactEmail	= "";
		public MicrositeType	micrositeType;
		public string		url				= "";
		public DateTime		changeDate;


		public override JSONNode ToJSON()
		{
			var jsonData = base.ToJSON();

			jsonData[ "id"] = Id.ToString();

			return jsonData;
		}

		public override void ParseJSON( JSONNode value )
		{
			base.ParseJSON( value );
			// This runs after base.ParseJSON, so the value read here is what stays in Id.
			Id = new Id<MicrositeId>( value["id"].AsLong );
		}
	}



}
