/*
 * Fills the tool configuration panel with the XR settings and rebuilds it whenever the viewer
 * technology switches. When XR can be enabled it shows an XR toggle and, only while XR is the
 * active technology, a cockpit toggle and a flight speed dropdown bound to Character_XR_Free.
 * Otherwise it shows troubleshooting steps and purchase buttons that open external shop pages.
 * SpawnTab overrides BaseConfigTab; Awake subscribes to the technology switch event and OnDestroy
 * unsubscribes while the technology singleton still exists.
 */
using Quamelor.MilaLin.Lifecycle;
using Quamelor.MilaLin.UI.Edit;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Prirevo.ProjectUtil;
using UnityEngine;
using UnityEngine.UI;
using Navigation = UnityEngine.UI.Navigation;
using EditorInterface = Quamelor.Packages.InterfaceDALMERA.EditorInterface;

namespace Quamelor.MilaLin.UI
{
    public class XrConfigTab : BaseConfigTab
    {

        //////////////////////////////////////

        // PROPERTIES

        private static XrConfigTab _inst;
        /// <summary>
        /// Finds an existing component in the scene first and creates a new GameObject named after
        /// the type only when none is found.
        /// </summary>
        public static XrConfigTab Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<XrConfigTab>(); }
                if (!_inst) { _inst = new GameObject(typeof(XrConfigTab).ToString()).AddComponent<XrConfigTab>(); }
                return _inst;
            }
        }

        /// <summary>
        /// Does not find or create a component, unlike Instance.
        /// </summary>
        public static bool GetHasInstance() => _inst != null;


        //////////////////////////////////////

        // GENERAL METHODS

        public void Awake()
        {
            ViewerTechnology viewerTechnology = ViewerTechnology.Instance;
            // Subscribed once per component lifetime and removed again in OnDestroy.
            viewerTechnology.OnSwitchTechnologyDelegate += OnViewerTechnologyChange;
        }

        public void OnDestroy()
        {
            // Skips the unsubscription when no ViewerTechnology instance exists, so teardown does
            // not resolve it through Instance.
            if (ViewerTechnology.GetHasInstance() == false) { return; }
            ViewerTechnology viewerTechnology = ViewerTechnology.Instance;
            viewerTechnology.OnSwitchTechnologyDelegate -= OnViewerTechnologyChange;
        }
        
        protected void OnViewerTechnologyChange(ViewerTechnologyType technologyType)
        {
            // Any technology switch rebuilds the whole panel, so the XR toggle and the freeflight
            // options match the new active technology.
            SpawnTab();
        }

        protected override void SpawnTab()
        {
            // Clearing first is needed because the spawner appends entries; without it each
            // rebuild would add a second copy of the settings.
            EditorInterface.ToolConfigPanel.Instance.ClearPanel();
                
            // Whether XR can be enabled decides between the settings screen and the
            // troubleshooting screen.
            if (ViewerTechnology.Instance.GetXrCanBeEnabled())
            {
                ShowScreen_XrEnabled();
            }
            else
            {
                ShowScreen_XrDisabled();
            }
        }


        //////////////////////////////////////

        // XR ENABLED

        protected void ShowScreen_XrEnabled()
        {
            // Settings
            bool xrIsEnabled = ViewerTechnology.Instance.GetActiveTechnologyType() == ViewerTechnologyType.Xr;
            
            // XR enabled
            EditorInterface.ToolConfigPanel.Instance.GetSpawner()
                .AddToggle(
                    stateLabel: "VR aktiviert",
                    stateValue: xrIsEnabled, 
                    stateIconTrue: FontAwesome.ToggleOn, 
                    stateIconFalse: FontAwesome.ToggleOff,
                    clickButton: ViewerTechnology.Instance.OnToggleXrEnabled, collidersConfigGameObject: null);
            
            // ONLY FREEFLIGHT ////////////////////////////////////////
            
            if (xrIsEnabled)
            {
                // Cockpit as motion sickness aid
                EditorInterface.ToolConfigPanel.Instance.GetSpawner()
                    .AddToggle(
                        stateLabel: "Cockpit aktiviert",
                        stateValue: Character_XR_Free.Instance.UseMotionSicknessAid, 
                        stateIconTrue: FontAwesome.ToggleOn, 
                        stateIconFalse: FontAwesome.ToggleOff,
                        clickButton: Character_XR_Free.Instance.OnClickToggleMotionSicknessAid, 
                        collidersConfigGameObject: null);

                // Divider, spacer and label are added in spawner order, so they appear above the
                // speed dropdown.
                EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddDivider();
                EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddSpacer();
                EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddText("Geschwindigkeit:");

                // The dropdown takes the speed labels from Character_XR_Free, starts at its
                // current speed index and reports changes to OnDropdownFlightSpeed.
                EditorInterface.ToolConfigPanel.Instance.GetSpawner()
                    .AddDropdown(Character_XR_Free.FlightSpeedText,
                        Character_XR_Free.Instance.GetFlightSpeedIndex(),
                        Character_XR_Free.Instance.OnDropdownFlightSpeed, 215, Navigation.Mode.Automatic);
            }
        }


        //////////////////////////////////////

        // XR DISABLED

        protected void ShowScreen_XrDisabled()
        {
            // Description
            EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddText(
                "Keine VR-Brille wurde erkannt.\n\n" +
                "Fehlerbehebung:\n\n" +
                "1. Öffnen Sie SteamVR.\n\n" +
                "2. Stellen Sie sicher, dass die Brille korrekt verbunden ist.\n\n" +
                "3. Sehen Sie durch die Brille: Sie sollten eine Umgebung sehen.\n\n" +
                "4. Allenfalls müssen Sie SteamVR mit dem Task-Manager schliessen und anschliessend neu starten.\n\n" +
                "5. Starten Sie MilaLin neu, sobald SteamVR funktioniert.");

            // Spacer, divider and spacer separate the troubleshooting steps from the purchase
            // tips.
            EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddSpacer();
            EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddDivider();
            EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddSpacer();

            // Purchase tips
            EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddText(
                "Sie haben noch keine VR-Brille? Wir empfehlen diese Modelle:\n");

            // Each purchase button opens an external product page through Application.OpenURL.
            EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddButton(
                FontAwesome.Cardboard, "HTC Vive Pro", () => Application.OpenURL("https://www.digitec.ch/de/s1/product/htc-vive-pro-full-kit-vr-brille-8569066"));

            // Same pattern as the button above, for a second headset model.
            EditorInterface.ToolConfigPanel.Instance.GetSpawner().AddButton(
                FontAwesome.Cardboard, "HP Reverb", () => Application.OpenURL("https://www.digitec.ch/de/s1/product/hp-reverb-vr1000-200nn-vr-brille-11054308"));
        }

    }
}
