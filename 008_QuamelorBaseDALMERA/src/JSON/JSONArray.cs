namespace Quamelor.BaseDALMERA.JSON
{
	/// <summary>A JSON array node; empty when constructed.</summary>
	public class JSONArray : JSONNode
	{
		/// <summary>Creates an empty array.</summary>
		public JSONArray() : base(true)
		{
		}
	}
}
