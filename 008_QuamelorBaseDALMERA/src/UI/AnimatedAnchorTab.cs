using Quamelor.BaseDALMERA.Motors;
using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A tab that moves its lower anchor between a hidden and a shown height (a cover that rolls
	/// down over a panel).
	/// </summary>
	public class AnimatedAnchorTab : BaseAnimatedTab
	{
		public float AnchorYHidden = 1f;
		public float AnchorYShown = 0f;

		protected CurveMotor MotorAnchorY;

		public override void SetUp()
		{
			base.SetUp();
			MotorAnchorY = new CurveMotor( DefaultCurve, AnimationDuration, AnchorYHidden, AnchorYShown );
			TabMotor = new UiTabMotor( new CurveMotor[] { MotorAnchorY } );
			CompleteSetUp();
		}

		public override void ApplyAnimation()
		{
			RectTransform rect = GetRectTransform();
			rect.anchorMin = new Vector2( rect.anchorMin.x, MotorAnchorY.GetValue() );
		}
	}
}
