using Quamelor.BaseDALMERA.Motors;
using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A tab that slides sideways between its hidden and its shown x position.
	/// </summary>
	public class HorizontalAnimatedTab : BaseAnimatedTab
	{
		public float PositionHidden = -400f;
		public float PositionShown = 0f;

		protected CurveMotor MotorX;

		public override void SetUp()
		{
			base.SetUp();
			MotorX = new CurveMotor( DefaultCurve, AnimationDuration, PositionHidden, PositionShown );
			TabMotor = new UiTabMotor( new CurveMotor[] { MotorX } );
			CompleteSetUp();
		}

		public override void ApplyAnimation()
		{
			RectTransform rect = GetRectTransform();
			rect.anchoredPosition = new Vector2( MotorX.GetValue(), rect.anchoredPosition.y );
		}
	}
}
