/*
 * Root viewer canvas that sets up its layers and side panels once, from Start or from the first
 * ShowHide, whichever comes first. Setup makes sure an app style is active, falling back to
 * DefaultStyle, and registers the user feedback canvas as dominant when a feedback panel instance
 * already exists.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.Interface.Style;


namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
	public class ViewerInterface: BaseCanvas
	{
		// ------------------------------- fields ------------------------------

		//
		// Singleton pattern
		private static ViewerInterface _inst;
		public static ViewerInterface Instance
		{
			get {
				if( ! _inst )
				{
					_inst = GameObject.FindObjectOfType<ViewerInterface>();
				}
				if( ! _inst )
				{
					_inst = (
						new GameObject( typeof( ViewerInterface ).ToString() )
					).AddComponent<ViewerInterface>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}


		/// <summary>
		/// Panels and layers assigned in the Inspector; SetUp calls SetUp on four of them.
		/// </summary>
		public PanelLeft PanelLeft;
		public PanelRight PanelRight;
		public PanelVertical PanelVertical;
		public ReminderGroup ReminderGroup;


		[Header( "Connections | Layers" )]
		public QuickToolLayer QuickToolLayer;
		public BigToolLayer BigToolLayer;
		public ToolConfigLayer ToolConfigLayer;
		public InfoLayer InfoLayer;


		[Header( "Attributes" )]
		public AppStyleVariable DefaultStyle;


		// - - - - - - - - - - - - - - - - - - - attributes - - - - - - - - - - - - - - - - - - - 

		protected bool IsSetUp = false;
		protected bool IsRunning = false;


		// ------------------------------- methodes -------------------------------

		private void Start()
		{
			SetUp();
		}

		private void EnsureSetUp()
		{
			SetUp();
		}
		
		/// <summary>
		/// After the first call, further calls only log and return.
		/// </summary>
		public void SetUp()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.PanelUserFeedback::SetUp", VerbosityLevel.Info, false );

			if( IsSetUp )
			{
				DBug.Log( "Already SetUp", "Quamelor.Packages.InterfaceDALMERA.PanelUserFeedback::SetUp", VerbosityLevel.Info, false );
				return;
			}
			IsSetUp = true;

			// Ensure Active Style
			if( AppStyleVariable.GetActiveStyle() == null )
			{
				// Applied only when no style is active yet, so a style set elsewhere is kept.
				AppStyleVariable.SetActiveStyle( DefaultStyle, true );
			}

			ToolConfigLayer.SetUp();
			InfoLayer.SetUp();
			PanelLeft.SetUp();
			PanelRight.SetUp();

			// GetHasInstance only reports an already cached instance, so the feedback canvas is
			// registered only if PanelUserFeedback.Instance was used before this runs.
			if( PanelUserFeedback.GetHasInstance() )
			{
				DBug.Log( "Connected to PanelUserFeedback", "Quamelor.Packages.InterfaceDALMERA.PanelUserFeedback::SetUp", VerbosityLevel.Info, false );
				AddRemoveDominantCanvas(
					PanelUserFeedback.Instance.ControlledCanvas,
					true
				);
			}
		}

		public void ShowHide( bool doEnable )
		{
			// Ensures setup even when ShowHide is called before Start.
			EnsureSetUp();
			base.ShowHide( doEnable );
		}
	}
}
