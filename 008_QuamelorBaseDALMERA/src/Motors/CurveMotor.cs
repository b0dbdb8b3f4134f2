using UnityEngine;

namespace Quamelor.BaseDALMERA.Motors
{
	/// <summary>
	/// Moves a value between a start and a stop along a curve in a given time, forth or back.
	/// </summary>
	public class CurveMotor
	{
		protected AnimationCurve Curve;
		protected float Duration;
		protected float Start;
		protected float Stop;
		/// <summary>0 at the start, 1 at the stop.</summary>
		protected float Progress;
		protected bool TowardsStop;

		public CurveMotor( AnimationCurve curve, float duration, float start, float stop )
		{
			Curve = curve;
			Duration = duration;
			Start = start;
			Stop = stop;
		}

		public float GetValue()
		{
			return Mathf.LerpUnclamped( Start, Stop, Curve.Evaluate( Progress ) );
		}

		public void SetDirection( bool towardsStop )
		{
			TowardsStop = towardsStop;
		}

		public void Jump( bool toStop )
		{
			TowardsStop = toStop;
			Progress = toStop ? 1f : 0f;
		}

		/// <summary>
		/// Moves on by the time passed; false once the end it moves to is reached.
		/// </summary>
		public bool Step( float deltaTime )
		{
			float step = Duration > 0f ? deltaTime / Duration : 1f;
			Progress = Mathf.Clamp01( Progress + ( TowardsStop ? step : -step ) );
			return TowardsStop ? Progress < 1f : Progress > 0f;
		}
	}
}
