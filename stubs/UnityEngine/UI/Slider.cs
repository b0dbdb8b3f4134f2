// Stand-in for the Unity engine's Slider (stubs/UnityEngine/UI): a value between its bounds; setting
// it fires onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float m_Value;

		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				float clamped = Mathf.Clamp(value, minValue, maxValue);
				if (clamped == m_Value)
				{
					return;
				}
				m_Value = clamped;
				onValueChanged.Invoke(m_Value);
			}
		}
	}
}
