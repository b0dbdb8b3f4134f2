// Stand-in for the Unity engine's TextMesh (stubs/UnityEngine): a text in the world, kept as its string.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public Color color { get; set; } = Color.white;
	}
}
