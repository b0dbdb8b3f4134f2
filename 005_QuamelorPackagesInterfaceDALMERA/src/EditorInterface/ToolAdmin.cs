/*
 * Wires the major and minor tool panels to their target panels and the shared config panel, and
 * drives them together. SetUp runs once, and the minor panel gets the major panel as its parent.
 * Closing, respawning and opening tools act on both panels, major first, and the config tab open
 * and close events are those of the minor target panel.
 */
using UnityEngine;
using System.Collections;

using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Delegates;


namespace Quamelor.Packages.InterfaceDALMERA.EditorInterface
{
	public class ToolAdmin: MonoBehaviour
	{
		/**
		 * @var _inst				My hold of this class
		 */

		// ------------------------ fields ------------------------

		// Singleton pattern
		private static ToolAdmin _inst;
		public static ToolAdmin Instance
		{
			get {
				if( ! _inst )
				{
					_inst = GameObject.FindObjectOfType<ToolAdmin>();
				}
				if( ! _inst )
				{
					_inst = (
						new GameObject( typeof( ToolAdmin ).ToString() )
					).AddComponent<ToolAdmin>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}


		[Header( "Connections" )]
		public MajorToolPanel ToolPanel_Major;
		public MajorToolPanel_Target ToolPanelTarget_Major;

		public MinorToolPanel ToolPanel_Minor;
		public MinorToolPanel_Target ToolPanelTarget_Minor;

		public ToolConfigPanel ToolConfigPanel;


		protected bool IsSetUp = false;


		// ------------------------ properties ------------------------

		public Raise OnConfigTabOpen_Delegate
		{
			// Passes through the minor target panel's delegate, so it can be read only once that
			// connection is assigned.
			get {
				return ToolPanelTarget_Minor.OnPanelOpen_Delegate;
			}
		}

		public Raise OnConfigTabClose_Delegate
		{
			get {
				return ToolPanelTarget_Minor.OnPanelClose_Delegate;
			}
		}

		// ------------------------ methods -------------------------

		public void SetUp( ToolPanelContent majorTools, ToolPanelContent minorTools )
		{
			if( IsSetUp )
			{
				return;
			}
			IsSetUp = true;

			// The major panel is set up before the minor one, which receives it as parent.
			ToolPanel_Major.SetUp(
				majorTools,
				ToolPanelTarget_Major,
				ToolConfigPanel,
				null
			);
			ToolPanel_Minor.SetUp(
				minorTools,
				ToolPanelTarget_Minor,
				ToolConfigPanel,
				ToolPanel_Major
			);
			
			ToolConfigPanel.SetUp();
		}

		public void CloseToolPanel()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.ToolAdmin::CloseToolPanel", VerbosityLevel.Verbose, false );

			ToolPanel_Major.ClearActiveTool();
			ToolPanelTarget_Minor.ClosePanel();
		}

		public IEnumerator RespawnTools()
		{
			DBug.Log( "", "Quamelor.Packages.InterfaceDALMERA.EditorInterface.ToolAdmin::RespawnTools", VerbosityLevel.Verbose, false );

			// Each yield waits for that panel's coroutine to finish, so minor tools respawn only
			// after the major ones; callers run this with StartCoroutine.
			yield return StartCoroutine( ToolPanel_Major.RespawnTools() );
			yield return StartCoroutine( ToolPanel_Minor.RespawnTools() );
		}

		public void OpenTool( ToolButton parentTool, ToolButton childTool = null )
		{
			// A null child, the default, is passed to the minor panel as is.
			ToolPanel_Major.SetActiveTool( parentTool );
			ToolPanel_Minor.SetActiveTool( childTool );
		}
	}
}
