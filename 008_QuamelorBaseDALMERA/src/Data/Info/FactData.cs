using System;

namespace Quamelor.BaseDALMERA.Data.Info
{
	/// <summary>
	/// One fact of an info panel: its category, its text, and whether it is short enough to stand
	/// beside its category.
	/// </summary>
	[Serializable]
	public class FactData
	{
		public string Category;
		public string Text;
		public bool IsShort;

		public FactData( string category, string text, bool isShort )
		{
			Category = category;
			Text = text;
			IsShort = isShort;
		}
	}
}
