using UnityEngine;

namespace Quamelor.BaseDALMERA.Data.Info
{
	/// <summary>
	/// One link of an info panel: the label shown, the address it opens, and the category it is
	/// listed under.
	/// </summary>
	public class LinkData : ScriptableObject
	{
		public string Category = "";
		public string Label = "";
		public string Address = "";

		public static LinkData CreateInstance( string label, string address, string category )
		{
			LinkData link = CreateInstance<LinkData>();
			link.Label = label;
			link.Address = address;
			link.Category = category;
			return link;
		}
	}
}
