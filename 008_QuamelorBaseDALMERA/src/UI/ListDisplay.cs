using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A row of a list that only shows something: a text, a title, an icon.
	/// </summary>
	public class ListDisplay : UIBehaviour
	{
		protected Text Text;

		internal void SetUp( string text, float fontSize, FontStyle fontStyle )
		{
			Text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
			Text.text = text;
			Text.fontSize = (int)fontSize;
			Text.fontStyle = fontStyle;
		}
	}
}
