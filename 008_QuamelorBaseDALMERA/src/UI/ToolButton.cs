using Quamelor.BaseDALMERA.Delegates;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A tool of a tool panel: icon, label and what a click does. A tool with parents shows only
	/// while one of them is the active tool of the parent panel; the checks decide whether it shows
	/// and whether it is marked.
	/// </summary>
	public class ToolButton
	{
		public string Icon;
		public string Label;
		public Raise Callback;
		public ToolButton[] Parents;

		protected GetBool VisibilityCheck;
		protected GetBool HighlightCheck;

		public ToolButton( string icon, string label, Raise callback, ToolButton[] parents, GetBool getIsVisible, GetBool getIsHighlighted )
		{
			Icon = icon;
			Label = label;
			Callback = callback;
			Parents = parents ?? new ToolButton[ 0 ];
			VisibilityCheck = getIsVisible;
			HighlightCheck = getIsHighlighted;
		}

		public bool GetIsVisible()
		{
			return VisibilityCheck == null || VisibilityCheck();
		}

		public bool GetIsHighlighted()
		{
			return HighlightCheck != null && HighlightCheck();
		}
	}
}
