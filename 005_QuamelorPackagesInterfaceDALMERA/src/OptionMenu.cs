/*
 * Shows an options dialog in the shared PanelUserFeedback panel with buttons for support, app
 * reset and, if SetUp received a callback, settings. The single instance is reached through
 * Instance, which finds one in the scene or creates one. Moving to the help or settings menu first
 * clears the panel, so that menu gets it empty. The support hotline and mail strings start empty
 * and are exposed through getters.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class OptionMenu : MonoBehaviour
    {
        #region Variables and properties

        // Instance
        private static OptionMenu _inst;

        // const variables
        protected const string DefaultSupportHotline = "+00 00 000 00 00";
        protected const string DefaultSupportMail = "admin@vendor.example";


        // Public variables
        protected string SupportHotline = string.Empty;
        protected string SupportMail = string.Empty;

        protected string ResponseMail = string.Empty;
        protected string InputFieldTopic = string.Empty;
        protected string InputFieldText = string.Empty;

        /// <summary>
        /// Null unless SetUp supplied one; when null the settings button is not added, so
        /// OpenSettingsMenu cannot be reached from the dialog.
        /// </summary>
        protected Raise OpenSettingsCallback;

        public static OptionMenu Instance
        {
            get
            {
                // InstanceGetOrFind()
                if (!_inst)
                    _inst = FindObjectOfType<OptionMenu>();
                if (!_inst)
                    _inst = new GameObject(typeof(OptionMenu).ToString()).AddComponent<OptionMenu>();

                return _inst;
            }
        }

        /// <summary>
        /// True only once Instance has been resolved; it does not search the scene.
        /// </summary>
        public static bool GetHasInstance()
        {
            return _inst != null;
            
        }

        #endregion
        
        

        #region Getter

        public string GetSupportHotline()
        {
            return SupportHotline;
        }

        public string GetSupportMail()
        {
            return SupportMail;
        }

        #endregion

        #region Setup

        public void SetUp(Raise openSettingsCallback = null)
        {
            OpenSettingsCallback = openSettingsCallback;
        }

        #endregion
        
        protected void OpenHelpMenu()
        {
            // Clears the shared panel before HelpMenu opens its own content.
            Close();
            HelpMenu.Instance.Open();
        }

        protected void OpenSettingsMenu()
        {
            Close();
            OpenSettingsCallback();
        }

        protected virtual void ShowScreen_Main()
        {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Optionen", "");
            PanelUserFeedback.Instance.MarkAsWarning();

            PanelUserFeedback.Instance.GetSpawner().AddButton(FontAwesome.Support, "Support", OpenHelpMenu);
            // The button calls AppHelper.ResetApp directly, with no further prompt in this class.
            PanelUserFeedback.Instance.GetSpawner().AddButton(FontAwesome.Reset, "App zurücksetzen", AppHelper.ResetApp);

            if (OpenSettingsCallback != null)
                PanelUserFeedback.Instance.GetSpawner().AddButton(FontAwesome.Support, "Einstellungen", OpenSettingsMenu);

            // The cancel/close navigation is wired to Close, which only clears the panel.
            PanelUserFeedback.Instance.EndList(DialogNavigationType.Cancel_Close, Close, null, null, true);
        }

        public virtual void Open()
        {
            ShowScreen_Main();
        }

        public virtual void Close()
        {
            PanelUserFeedback.Instance.ClearPanel();
        }
    }
}
