// Stand-in for the Unity engine's Toggle (stubs/UnityEngine/UI): isOn and onValueChanged, which
// fires when the value changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool m_IsOn;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value, true); }
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			Set(value, false);
		}

		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value)
			{
				return;
			}
			m_IsOn = value;
			if (sendCallback)
			{
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}
}
