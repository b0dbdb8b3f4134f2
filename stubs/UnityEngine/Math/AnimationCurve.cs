// Stand-in for the Unity engine's AnimationCurve and Keyframe (stubs/UnityEngine): keys joined by
// Hermite segments, held before the first and after the last key.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		/// <summary>
		/// Returns the stored array itself, where Unity's getter returns a copy.
		/// </summary>
		public Keyframe[] keys { get; set; }

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public int length
		{
			get { return keys.Length; }
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
		}

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
			{
				return 0f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time)
			{
				return last.value;
			}
			int i = 0;
			while (time > keys[i + 1].time)
			{
				i++;
			}
			Keyframe a = keys[i];
			Keyframe b = keys[i + 1];
			float dt = b.time - a.time;
			float s = (time - a.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			// An infinite tangent goes straight into the cubic here; Unity instead holds the
			// segment at the first key's value.
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}
}
