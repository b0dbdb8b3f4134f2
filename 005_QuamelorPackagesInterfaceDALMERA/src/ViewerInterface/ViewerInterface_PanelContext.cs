/*
 * Writes configurable titles and icon glyphs into the quick-tool and big-tool layer texts once at
 * Start. Each Attributes string is copied into the Text connection of the same name, so the
 * wording can be changed in the Inspector without touching the layer objects.
 */
using UnityEngine;

using UnityEngine.UI;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;


namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
	public class ViewerInterface_PanelContext: MonoBehaviour
	{
		// ------------------------------- fields ------------------------------

		// Singleton pattern
		private static ViewerInterface_PanelContext _inst;
		public static ViewerInterface_PanelContext Instance
		{
			get {
				if( ! _inst )
				{
					_inst = GameObject.FindObjectOfType<ViewerInterface_PanelContext>();
				}
				if( ! _inst )
				{
					_inst = (
						new GameObject( typeof( ViewerInterface_PanelContext ).ToString() )
					).AddComponent<ViewerInterface_PanelContext>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}

		/// <summary>
		/// All seven connections must be assigned, since Start writes to each of them without
		/// checks.
		/// </summary>
		[Header( "Connections" )]
		public Text QuickToolLayer_Title_Text;
		public Text QuickToolLayer_Icon_Text;
		public Text QuickToolLayer_Configuration_Title_Text;
		public Text BigToolLayer_Title_Text;
		public Text BigToolLayer_Icon_Text;
		public Text BigToolLayer_Places_Title_Text;
		public Text BigToolLayer_Configuration_Title_Text;


		/// <summary>
		/// Defaults written at Start; values edited in the Inspector replace them.
		/// </summary>
		[Header( "Attributes" )]
		public string QuickToolLayer_Title = "Konfigurieren";
		public string QuickToolLayer_Icon = "\uF3F1";
		public string QuickToolLayer_Configuration_Title = "Konfigurieren";

		public string BigToolLayer_Title = "Mehr...";
		public string BigToolLayer_Icon = "\uF0C9";
		public string BigToolLayer_Places_Title = "Erkunden";
		public string BigToolLayer_Configuration_Title = "Weitere Optionen";


		void Start()
		{
			// Runs once at Start, so later changes to these strings do not update the texts.
			QuickToolLayer_Title_Text.text = QuickToolLayer_Title;
			QuickToolLayer_Icon_Text.text = QuickToolLayer_Icon;
			QuickToolLayer_Configuration_Title_Text.text = QuickToolLayer_Configuration_Title;

			BigToolLayer_Title_Text.text = BigToolLayer_Title;
			BigToolLayer_Icon_Text.text = BigToolLayer_Icon;
			BigToolLayer_Places_Title_Text.text = BigToolLayer_Places_Title;
			BigToolLayer_Configuration_Title_Text.text = BigToolLayer_Configuration_Title;
		}
	}
}
