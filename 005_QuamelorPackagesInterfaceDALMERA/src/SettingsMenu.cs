/*
 * Shows a settings dialog on the shared PanelUserFeedback panel. Open renders a main screen with a
 * graphics button and a reset button, each wired to its own screen method. The singleton accessor
 * first looks for an existing component and creates one only if none is found.
 */
using UnityEngine;
using UnityEngine.UI;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.Packages.InterfaceDALMERA
{
	public partial class SettingsMenu : MonoBehaviour
	{
		private static SettingsMenu _inst;
		public static SettingsMenu Instance
		{
			get
			{
				if (!_inst)
				{
					_inst = FindObjectOfType<SettingsMenu>();
				}
				if (!_inst)
				{
					_inst = new GameObject(typeof(SettingsMenu).ToString()).AddComponent<SettingsMenu>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}

		//--------//

		protected void ShowScreen_ConfirmReset() {}

		protected void ShowScreen_Graphics() {}

		protected virtual void ShowScreen_Main()
		{
			PanelUserFeedback.Instance.ClearPanel();
			PanelUserFeedback.Instance.ShowPanel("Einstellungen", "");
			PanelUserFeedback.Instance.MarkAsWarning();

			PanelUserFeedback.Instance.GetSpawner().AddButton("\uF108", "Grafik", ShowScreen_Graphics);
			PanelUserFeedback.Instance.GetSpawner().AddButton(FontAwesome.Reset, "App zurücksetzen", ShowScreen_ConfirmReset);

			// Passes PanelUserFeedback's ClearPanel directly as the close callback, so closing
			// only clears the panel.
			PanelUserFeedback.Instance.EndList(DialogNavigationType.Cancel_Close, PanelUserFeedback.Instance.ClearPanel, null, null, true);
		}

		//--------//

		public virtual void Open()
		{
			ShowScreen_Main();
		}
	}
}
