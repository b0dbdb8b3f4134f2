// Stand-in for the Unity engine's InputField (stubs/UnityEngine/UI): the text, its change and
// end-of-edit events, the content type (a password shows as stars) and the placeholder shown while
// the field is empty. The console's type command edits it.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public enum ContentType
		{
			Standard,
			Autocorrected,
			IntegerNumber,
			DecimalNumber,
			Alphanumeric,
			Name,
			EmailAddress,
			Password,
			Pin,
			Custom
		}

		public enum InputType
		{
			Standard,
			AutoCorrect,
			Password
		}

		public enum LineType
		{
			SingleLine,
			MultiLineSubmit,
			MultiLineNewline
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		string m_Text = "";
		ContentType m_ContentType = ContentType.Standard;
		Text m_TextComponent;
		Graphic m_Placeholder;

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public LineType lineType { get; set; } = LineType.SingleLine;
		public InputType inputType { get; set; } = InputType.Standard;
		public int characterLimit { get; set; }

		public bool multiLine
		{
			get { return lineType != LineType.SingleLine; }
		}

		public ContentType contentType
		{
			get { return m_ContentType; }
			set
			{
				m_ContentType = value;
				// Only the input type follows the content type here; Unity also sets the line type
				// and character validation from it.
				inputType = value == ContentType.Password || value == ContentType.Pin ? InputType.Password : InputType.Standard;
				UpdateLabel();
			}
		}

		public Text textComponent
		{
			get { return m_TextComponent; }
			set { m_TextComponent = value; UpdateLabel(); }
		}

		public Graphic placeholder
		{
			get { return m_Placeholder; }
			set { m_Placeholder = value; UpdateLabel(); }
		}

		public string text
		{
			get { return m_Text; }
			set { SetText(value, true); }
		}

		public void SetTextWithoutNotify(string value)
		{
			SetText(value, false);
		}

		void SetText(string value, bool sendCallback)
		{
			value = value ?? "";
			if (lineType == LineType.SingleLine)
			{
				value = value.Replace("\n", "").Replace("\r", "");
			}
			// No characters are checked against the content type: an IntegerNumber field keeps
			// letters, whereas Unity's setter drops the characters that type does not allow.
			if (characterLimit > 0 && value.Length > characterLimit)
			{
				value = value.Substring(0, characterLimit);
			}
			if (m_Text == value)
			{
				return;
			}
			m_Text = value;
			UpdateLabel();
			if (sendCallback)
			{
				onValueChanged.Invoke(m_Text);
			}
		}

		void UpdateLabel()
		{
			if (m_TextComponent != null)
			{
				m_TextComponent.text = inputType == InputType.Password ? new string('*', m_Text.Length) : m_Text;
			}
			if (m_Placeholder != null)
			{
				m_Placeholder.enabled = m_Text.Length == 0;
			}
		}
	}
}
