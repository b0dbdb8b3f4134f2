// Stand-in for the Unity engine's Text (stubs/UnityEngine/UI): the string it shows, which the
// console's tree prints.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; } = FontStyle.Normal;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
	}
}

namespace UnityEngine
{
	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}
}
