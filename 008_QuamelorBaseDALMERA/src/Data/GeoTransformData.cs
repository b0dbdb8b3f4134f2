using UnityEngine;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// A place on the earth: degrees of longitude and latitude, metres of altitude, and the
	/// heading in degrees.
	/// </summary>
	public class GeoTransformData : ScriptableObject
	{
		public double Longitude;
		public double Latitude;
		public double Altitude;
		public double Orientation;
	}
}
