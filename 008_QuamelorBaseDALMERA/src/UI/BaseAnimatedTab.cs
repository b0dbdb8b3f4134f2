using Quamelor.BaseDALMERA.Motors;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A tab that slides in and out: its motor (built by the subclass in SetUp) moves towards
	/// shown or hidden a step each frame, and ApplyAnimation puts the values on the UI.
	/// </summary>
	public abstract class BaseAnimatedTab : UIBehaviour
	{
		public AnimationCurve DefaultCurve = AnimationCurve.EaseInOut( 0f, 0f, 1f, 1f );
		public float AnimationDuration = 0.3f;

		protected UiTabMotor TabMotor;
		protected bool IsSetUp;
		protected bool IsShown;
		protected bool IsAnimating;

		public bool GetIsShown()
		{
			return IsShown;
		}

		public virtual void SetUp()
		{
			IsSetUp = true;
			TabMotor = new UiTabMotor( new CurveMotor[ 0 ] );
		}

		/// <summary>
		/// Puts the new motor at the tab's place.
		/// </summary>
		protected void CompleteSetUp()
		{
			TabMotor.Jump( IsShown );
			ApplyAnimation();
		}

		public virtual void ApplyAnimation()
		{
		}

		protected RectTransform GetRectTransform()
		{
			return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
		}

		protected void EnsureSetUp()
		{
			if( !IsSetUp )
			{
				SetUp();
			}
		}

		/// <summary>
		/// Jumps to shown or hidden without animating.
		/// </summary>
		public void SetTabPosition( bool doShow )
		{
			EnsureSetUp();
			IsShown = doShow;
			IsAnimating = false;
			TabMotor.Jump( doShow );
			ApplyAnimation();
		}

		/// <summary>
		/// Slides to shown or hidden; instant jumps there. Nothing happens when the tab already
		/// goes there, unless force.
		/// </summary>
		public void ShowHideTab( bool doShow, bool instant = false, bool force = false )
		{
			EnsureSetUp();
			if( doShow == IsShown && !force )
			{
				return;
			}
			if( instant )
			{
				SetTabPosition( doShow );
				return;
			}
			IsShown = doShow;
			TabMotor.SetDirection( doShow );
			IsAnimating = true;
		}

		protected void Update()
		{
			if( !IsAnimating )
			{
				return;
			}
			IsAnimating = TabMotor.Step( Time.deltaTime );
			ApplyAnimation();
		}
	}
}
