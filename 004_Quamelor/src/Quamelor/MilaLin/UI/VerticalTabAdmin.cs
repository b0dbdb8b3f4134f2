/*
 * Tab admin that drives the editor's vertical panel. Opening any tab clears the panel list,
 * records the tab as active, adds an image-location renderer for the focused project's image tour
 * navigator and shows the panel. Closing a tab clears the list, drops the active tab and hides the
 * panel. The instance is found in the scene or created on first access.
 */
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
using UnityEngine.UI;

using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.ImageTour;
using Quamelor.MilaLin.World;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;

namespace Quamelor.MilaLin.UI {
    public class VerticalTabAdmin : BaseViewerTabAdmin
    {
        private static VerticalTabAdmin _inst;
        public static VerticalTabAdmin Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<VerticalTabAdmin>();
                }
                if (!_inst)
                {
                    _inst = new GameObject(typeof(VerticalTabAdmin).ToString()).AddComponent<VerticalTabAdmin>();
                }

                return _inst;
            }
        }

        public static bool GetHasInstance ()
            => !(!_inst);

        protected override void OpenTab(BaseViewerTab instigator)
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.VerticalTabAdmin::OpenTab", VerbosityLevel.Verbose);

            // Clearing first keeps renderers from a previous tab from piling up.
            EditorInterface.Instance.PanelVertical.GetSpawner().ClearList();
            ActiveTab = instigator;

            // Every tab gets the same image-location content, whichever tab opened it.
            DisplayImageLocation();

            EditorInterface.Instance.PanelVertical.ShowHide(true);
        }

        protected override void CloseTab()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.UI.VerticalTabAdmin::CloseTab", VerbosityLevel.Verbose);

            EditorInterface.Instance.PanelVertical.GetSpawner().ClearList();
            ActiveTab = null;

            EditorInterface.Instance.PanelVertical.ShowHide(false);
        }

        protected void DisplayImageLocation ()
        {
            // Without a focused project nothing is added, and OpenTab still shows the empty panel.
            if (!ProjectFocus.Instance.GetHasFocussedProject())
            {
                return ;
            }

            ImageTourNavigation imageTourNavigation = ProjectFocus.Instance.GetFocussedProject().GetProjectController().ImageTourNavigation;
            ImageTourNavigator navigator = imageTourNavigation.Navigator;

            // Writes the tour data as JSON to a log file each time a tab opens.
            DBug.LogToFile(navigator.GetTourData().ToJSON(), "VerticalTabAdmin--DisplayImageLocation");

            EditorInterface.Instance.PanelVertical.GetSpawner().AddRenderer_ImageLocation(navigator);
        }

        
    }
}
