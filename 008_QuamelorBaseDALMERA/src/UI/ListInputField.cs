/*
 * Turns its object into an input field row. SetUp adds or reuses an InputField, creates
 * Placeholder and Text children to serve as its text components, and then sets the starting text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A row of a list with an input field; its placeholder shows while it is empty.
	/// </summary>
	public class ListInputField : UIBehaviour
	{
		public InputField InputField { get; protected set; }

		internal void SetUp( string placeholder, string text, bool multiline, InputField.ContentType contentType )
		{
			InputField = GetComponent<InputField>() ?? gameObject.AddComponent<InputField>();
			InputField.lineType = multiline ? InputField.LineType.MultiLineNewline : InputField.LineType.SingleLine;
			InputField.contentType = contentType;
			InputField.placeholder = AddText( "Placeholder", placeholder );
			InputField.textComponent = AddText( "Text", "" );
			// Sets the text without raising onValueChanged, so no listener receives the starting
			// value.
			InputField.SetTextWithoutNotify( text );
		}

		protected Text AddText( string childName, string text )
		{
			GameObject child = new GameObject( childName );
			child.transform.SetParent( transform, false );
			Text component = child.AddComponent<Text>();
			// A null text becomes empty.
			component.text = text ?? "";
			return component;
		}
	}
}
