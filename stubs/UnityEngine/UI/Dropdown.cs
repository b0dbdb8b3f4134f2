// Stand-in for the Unity engine's Dropdown (stubs/UnityEngine/UI): the options, the chosen index
// (clamped to the options; setting it fires onValueChanged when it changes) and the caption.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text { get; set; }

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		int m_Value;

		public Text captionText { get; set; }
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

		public int value
		{
			get { return m_Value; }
			set { Set(value, true); }
		}

		public void SetValueWithoutNotify(int input)
		{
			Set(input, false);
		}

		void Set(int input, bool sendCallback)
		{
			if (input == m_Value || options.Count == 0)
			{
				return;
			}
			m_Value = Mathf.Clamp(input, 0, options.Count - 1);
			RefreshShownValue();
			if (sendCallback)
			{
				onValueChanged.Invoke(m_Value);
			}
		}

		public void AddOptions(List<string> labels)
		{
			foreach (string label in labels)
			{
				options.Add(new OptionData(label));
			}
			RefreshShownValue();
		}

		public void AddOptions(List<OptionData> list)
		{
			options.AddRange(list);
			RefreshShownValue();
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
			RefreshShownValue();
		}

		public void RefreshShownValue()
		{
			if (captionText != null)
			{
				captionText.text = m_Value >= 0 && m_Value < options.Count ? options[m_Value].text : "";
			}
		}
	}
}
