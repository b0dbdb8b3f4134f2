using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// A place on the earth: degrees of longitude and latitude, metres of altitude, and the
	/// heading as a rotation about the up axis.
	/// </summary>
	public class GeoTransformData : ScriptableObject, IJSONSerializable
	{
		public double Longitude;
		public double Latitude;
		public double Altitude;
		public Quaternion Orientation = Quaternion.identity;

		public JSONNode ToJSON()
		{
			return JSONNode.Parse( JsonUtility.ToJson( this ) );
		}

		public void ParseJSON( JSONNode value )
		{
			JsonUtility.FromJsonOverwrite( value.ToString(), this );
		}
	}
}
