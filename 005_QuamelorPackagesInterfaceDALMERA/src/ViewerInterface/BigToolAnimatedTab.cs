/*
 * Animated tab that slides the right panel sideways and moves the quick-burger and quick-tab
 * layers by their anchors. SetUp builds one CurveMotor per animated value, groups them in a
 * UiTabMotor as TabMotor, then completes the base setup. ApplyAnimation copies each motor's
 * current value onto its RectTransform.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Motors;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Interface.Style;

namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
	public class BigToolAnimatedTab: BaseAnimatedTab
	{
		// ------------------------------- fields ------------------------------

		//
		// Singleton pattern
		private static BigToolAnimatedTab _inst;
		public static BigToolAnimatedTab Instance
		{
			get {
				if( ! _inst )
				{
					_inst = GameObject.FindObjectOfType<BigToolAnimatedTab>();
				}
				if( ! _inst )
				{
					_inst = (
						new GameObject( typeof( BigToolAnimatedTab ).ToString() )
					).AddComponent<BigToolAnimatedTab>();
				}
				return _inst;
			}
		}


		// - - - - - - - - - - - - - - - - - - - connections  - - - - - - - - - - - - - - - - - - - 

		[Header( "Connections" )]
		public RectTransform PanelRightTransform;
		public RectTransform LayerQuickBurgerTransform;
		public RectTransform LayerQuickTabTransform;


		// - - - - - - - - - - - - - - - - - - - attributes - - - - - - - - - - - - - - - - - - - 

		[Header( "Attributes" )]
		public float QuickTabRatio = 0.62f;

		/// <summary>
		/// Unassigned start values stay 0, so the panel moves from x 0 to -350.
		/// </summary>
		private float PanelXStart;
		private float PanelXStop = -350f;

		/// <summary>
		/// The quick-burger layer's lower anchor starts at QuickTabRatio, 0.62 by default, and ends
		/// at 0.
		/// </summary>
		private float QuickBurgerAnchorYMinStart{ get{ return QuickTabRatio; } }
		private float QuickBurgerAnchorYMinStop;

		private float QuickTabAnchorYMinStart;
		private float QuickTabAnchorYMinStop = -0.55f;

		// Use negative values, be aware of YMin-YMax-confusion. It all appears to be reved, because of rev on the panels position values.
		private float QuickTabAnchorYMaxStart{get{ return QuickTabRatio; }}
		/// <summary>
		/// The quick tab's anchors move from 0 and 0.62 to -0.55 and -0.05, so its anchored height
		/// goes from 0.62 to 0.5.
		/// </summary>
		private float QuickTabAnchorYMaxStop = -0.05f;


		protected CurveMotor MotorPanelX;
		protected CurveMotor MotorQuickBurgerAnchorYMin;
		protected CurveMotor MotorQuickTabAnchorYMin;
		protected CurveMotor MotorQuickTabAnchorYMax;

		// ------------------------------- methods -------------------------------

		public override void SetUp()
		{
			base.SetUp();

			// Start and end values are read once here, so changing QuickTabRatio afterwards does
			// not alter motors already built.
			MotorPanelX = new CurveMotor( DefaultCurve, AnimationDuration, PanelXStart, PanelXStop );
			MotorQuickBurgerAnchorYMin = new CurveMotor( DefaultCurve, AnimationDuration, QuickBurgerAnchorYMinStart, QuickBurgerAnchorYMinStop );
			MotorQuickTabAnchorYMin = new CurveMotor( DefaultCurve, AnimationDuration, QuickTabAnchorYMinStart, QuickTabAnchorYMinStop );
			MotorQuickTabAnchorYMax = new CurveMotor( DefaultCurve, AnimationDuration, QuickTabAnchorYMaxStart, QuickTabAnchorYMaxStop );
			TabMotor = new UiTabMotor( new CurveMotor[]{
				MotorPanelX,
				MotorQuickBurgerAnchorYMin,
				MotorQuickTabAnchorYMin,
				MotorQuickTabAnchorYMax
			});

			base.CompleteSetUp();
		}


		public override void ApplyAnimation()
		{
			DBug.Log( MotorPanelX.GetValue(), "Quamelor.Packages.InterfaceDALMERA.BigToolAnimatedTab::ApplyAnimation", VerbosityLevel.Debug, false );
			// Only x is animated; y is always set to 0.
			PanelRightTransform.anchoredPosition = new Vector2( MotorPanelX.GetValue(), 0 );

			LayerQuickBurgerTransform.anchorMin = new Vector2( 0, MotorQuickBurgerAnchorYMin.GetValue() );
			
			// The x anchors stay at 0 and 1, so the quick tab keeps full width while its vertical
			// anchors animate.
			LayerQuickTabTransform.anchorMin = new Vector2( 0, MotorQuickTabAnchorYMin.GetValue() );
			LayerQuickTabTransform.anchorMax = new Vector2( 1, MotorQuickTabAnchorYMax.GetValue() );
		}
	}
}
