/*
 * Controls the details tab of the quick tool panel: its button toggles the tab. The open state is
 * saved to PlayerPrefs on every change and, when OpenDetailsAtSetup is set, restored during SetUp.
 */
using Quamelor.BaseDALMERA.UI;
using UnityEngine;

namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
    /// <summary>
    /// Right panel (of tool interface).
    /// All tools that change viewer parameters or similar to that.
    /// Contains custom tool view setups and/or Quick Tools.
    /// </summary>
    public class QuickToolLayer : MonoBehaviour
    {
        [Header("Connections")]
        public ListSpawner SpawnerConfiguration;
        public HorizontalAnimatedTab AnimatedQuickToolDetailsTab;
        public ListButton DetailsButton;

        /// <summary>
        /// PlayerPrefs key storing 1 for open and 0 for closed.
        /// </summary>
        protected const string OpenPrefsKey = "OpenQuickToolTabAtStart";

        protected bool DetailsTabOpen;

        protected static QuickToolLayer _inst;
        public static QuickToolLayer Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<QuickToolLayer>(); }
                if (!_inst) { _inst = new GameObject(typeof(QuickToolLayer).ToString()).AddComponent<QuickToolLayer>(); }
                return _inst;
            }
        }

        [Header("Attributes")]
        public bool OpenDetailsAtSetup = true;

        public void SetUp()
        {
            // Hooks the toggle to the button's click event; without OpenDetailsAtSetup the tab's
            // state is not changed here.
            DetailsButton.GetButton().onClick.AddListener(ToggleDetailsTab);

            if (OpenDetailsAtSetup)
                LoadDetailsOpenState();
        }

        public void LoadDetailsOpenState()
        {
            // Defaults to open when nothing is stored; a stored value opens the tab only if it is
            // 1.
            bool doOpen = true;
            if (PlayerPrefs.HasKey(OpenPrefsKey))
                doOpen = PlayerPrefs.GetInt(OpenPrefsKey) == 1;

            OpenCloseDetailsTab(doOpen);
        }

        public void ToggleDetailsTab()
        {
            OpenCloseDetailsTab(!DetailsTabOpen);
        }
        public void OpenCloseDetailsTab(bool doOpen)
        {
            DetailsTabOpen = doOpen;
            // Every call writes the state, including the one made while loading it.
            PlayerPrefs.SetInt(OpenPrefsKey, DetailsTabOpen ? 1 : 0);
            AnimatedQuickToolDetailsTab.ShowHideTab(DetailsTabOpen);
            DetailsButton.DeSelect(DetailsTabOpen, true);
        }
    }
}
