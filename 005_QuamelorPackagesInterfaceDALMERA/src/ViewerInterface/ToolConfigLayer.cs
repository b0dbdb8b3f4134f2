/*
 * Tool configuration list panel with a title text and a sliding tab. Starting a list sets the
 * title and slides the tab in, and clearing the panel empties the title and slides the tab out. It
 * also keeps three option prefabs used by obsolete helpers that spawn body buttons, and a single
 * instance found or created through Instance.
 */
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
    public class ToolConfigLayer : BaseListPanel
    {
        [Header("Connections")]
        public Text TitleText;
        public HorizontalAnimatedTab AnimatedTab;

        [Header("Resources")]
        public GameObject PrefabOptionCustom;
        public GameObject PrefabOptionMultiple;
        public GameObject PrefabOptionSingle;

        protected static ToolConfigLayer _inst;
        public static ToolConfigLayer Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<ToolConfigLayer>(); }
                if (!_inst) { _inst = new GameObject(typeof(ToolConfigLayer).ToString()).AddComponent<ToolConfigLayer>(); }
                return _inst;
            }
        }

        protected void Awake()
        {
            base.Awake();
            // The title starts empty so no leftover text shows before the first list.
            SetTitle("");
        }

        protected override void StartList(string title, string icon = "")
        {
            base.StartList(title, icon);
            SetTitle(title);
            // The tab slides in only after the base list has started and the title is set.
            AnimatedTab.ShowHideTab(true);
        }

        public override void ClearPanel()
        {
            base.ClearPanel();

            DBug.Log();
            // The title is emptied after the base clear, matching the state set in Awake.
            SetTitle("");
            AnimatedTab.ShowHideTab(false);
        }

        public void SetTitle(string title)
        {
            TitleText.text = title;
        }

        // NEVER CALL!
        [System.Obsolete("This function is deprecated. Please use the new version of the Spawner instead.")]
        public ListButton AddOptionCustom(string icon, string label)
        {
            // Passes PrefabOptionCustom as the template to the body spawner, with the caller's
            // icon and label and the spawner's default font size.
            return GetSpawner(ListPanelAreaType.Body_Default).AddButton(icon, label, null, null, 0, ListPanelSpawner.DefaultFontSize, false, Navigation.Mode.Automatic, PrefabOptionCustom);
        }
        // NEVER CALL!
        [System.Obsolete("This function is deprecated. Please use the new version of the Spawner instead.")]
        public ListButton AddOptionSingle(string label)
        {
            // Same call as AddOptionCustom, with the fixed icon name "default" and
            // PrefabOptionSingle as template.
            return GetSpawner(ListPanelAreaType.Body_Default).AddButton("default", label, null, null, 0, ListPanelSpawner.DefaultFontSize, false, Navigation.Mode.Automatic, PrefabOptionSingle);
        }
        // NEVER CALL!
        [System.Obsolete("This function is deprecated. Please use the new version of the Spawner instead.")]
        public ListButton AddOptionMultiple(string label)
        {
            // Same call as AddOptionSingle, with PrefabOptionMultiple as template.
            return GetSpawner(ListPanelAreaType.Body_Default).AddButton("default", label, null, null, 0, ListPanelSpawner.DefaultFontSize, false, Navigation.Mode.Automatic, PrefabOptionMultiple);
        }
    }
}
