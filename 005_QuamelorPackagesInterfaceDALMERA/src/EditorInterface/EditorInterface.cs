/*
 * Root editor canvas holding the tool admin, info panel, character panel and animated tabs wired
 * in the Inspector. SetUp runs once, passing the major and minor tool content to ToolAdmin before
 * setting up the info panel, character panel and tabs; CloseAllPanels closes the tool and info
 * panels.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;


namespace Quamelor.Packages.InterfaceDALMERA.EditorInterface
{
	/**
	 * @var	_inst		mono instance of this class
	 */
	public class EditorInterface: BaseCanvas
	{
		// ------------------------- fields --------------------------

		// Singleton pattern
		private static EditorInterface _inst;
		public static EditorInterface Instance
		{
			get {
				if( ! _inst )
				{
					_inst = GameObject.FindObjectOfType<EditorInterface>();
				}
				if( ! _inst )
				{
					_inst = (
						new GameObject( typeof( EditorInterface ).ToString() )
					).AddComponent<EditorInterface>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}

		[Header( "Connections" )]
		public ToolAdmin ToolAdmin;
		public InfoPanel InfoPanel;
		public PanelVertical PanelVertical;
		public CharacterPanel CharacterPanel;
		public GameObject[] AnimatedTabs;


		protected bool IsSetUp = false;


		public void SetUp( ToolPanelContent majorTools, ToolPanelContent minorTools )
		{
			// Later calls return at once, so the panels and tabs are set up at most once.
			if( IsSetUp )
			{
				return;
			}
			IsSetUp = true;

			this.ToolAdmin.SetUp( majorTools, minorTools );
			this.InfoPanel.SetUp();
			this.CharacterPanel.SetUp();

			foreach( GameObject gameObject in AnimatedTabs )
			{
				// One GameObject can carry several animated tabs, and each of them is set up.
				foreach( BaseAnimatedTab baseAnimatedTab in gameObject.GetComponents<BaseAnimatedTab>() )
				{
					baseAnimatedTab.SetUp();
				}
			}
		}

		public void CloseAllPanels()
		{
			this.ToolAdmin.CloseToolPanel();
			this.InfoPanel.ClosePanel();
		}
	}
}
