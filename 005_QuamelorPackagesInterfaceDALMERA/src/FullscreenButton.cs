/*
 * Switches the Unity player between a windowed mode of a given size and fullscreen at the
 * monitor's current resolution, and keeps the WindowIcon stylist's selected flag matching the
 * mode. Awake starts windowed at the default size. Toggling remembers the last windowed size
 * before going fullscreen, so the way back restores it. The single instance is reached through
 * Instance, which finds one in the scene or creates one.
 */
using Quamelor.BaseDALMERA.Interface.Style;
using Quamelor.BaseDALMERA.UI;

using UnityEngine;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class FullscreenButton : BaseCanvas
    {
        // Singleton
        private static FullscreenButton _inst;

        [Header("Connections")]
        public SelectableTextStylist WindowIcon;

        // Attributes
        [Header("Attributes")]
        public int DefaultWindowWidth = 1600;
        public int DefaultWindowHeight = 900;
        /// <summary>
        /// Windowed size restored when leaving fullscreen; seeded from the defaults in Awake and
        /// replaced by the live window size whenever fullscreen is entered from windowed mode.
        /// </summary>
        protected int CustomWindowWidth, CustomWindowHeight;

        public static FullscreenButton Instance
        {
            get
            {
                // InstanceGetOrFind()
                if (!_inst)
                    _inst = FindObjectOfType<FullscreenButton>();
                if (!_inst)
                    _inst = new GameObject(typeof(FullscreenButton).ToString()).AddComponent<FullscreenButton>();

                return _inst;
            }
        }

        private void Awake()
        {
            CustomWindowWidth = DefaultWindowWidth;
            CustomWindowHeight = DefaultWindowHeight;
            SetWindowedMode(DefaultWindowWidth, DefaultWindowHeight);

            ShowHide(true);
        }

        #region Button calls

        public void OnClickMaxiMinimize()
        {
            ToggleWindowedMode();
        }

        #endregion

        #region Methods

        public void SetWindowedMode(int width, int height)
        {
            Screen.SetResolution(width, height, false);
            WindowIcon.IsSelected = false;
        }


        public void SetFullScreenMode()
        {
            // Only captured while windowed; reading Screen.width when already fullscreen would
            // overwrite the remembered window size with the fullscreen size.
            if (!Screen.fullScreen)
            {
                CustomWindowWidth = Screen.width;
                CustomWindowHeight = Screen.height;
            }

            Screen.fullScreen = true; // Necessary for IOS && Android Systems
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            WindowIcon.IsSelected = true;
        }

        public void ToggleWindowedMode()
        {
            // E.g. after the user resizes the window to 1280x720 and goes fullscreen, this branch
            // calls SetWindowedMode(1280, 720) rather than the 1600x900 default.
            if (Screen.fullScreen)
            {
                SetWindowedMode(CustomWindowWidth, CustomWindowHeight);
            }
            else
            {
                SetFullScreenMode();
            }
        }

        #endregion
    }


}
