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
	}
}
