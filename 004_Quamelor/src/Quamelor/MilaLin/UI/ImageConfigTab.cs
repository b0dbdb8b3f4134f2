/*
 * Config tab that opens the vertical image view and offers a button to hide it again and close the
 * tool panel. While a split screen is displayed, it only shows the intro text and leaves the image
 * view untouched.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using static UnityEngine.Mathf;

using static Quamelor.MilaLin.Lifecycle.ProjectLifecycle;
using UnityEngine.UI;

namespace Quamelor.MilaLin.UI
{
    public class ImageConfigTab : BaseConfigTab
    {
        private static ImageConfigTab _inst;

        private static Raise dd;

        public ImageConfigTab() { }

        public static ImageConfigTab Instance
        {
            // Same lazy lookup as the other tabs: cached, found in the scene, or created on a new
            // GameObject named after the type.
            get { if (!_inst) _inst = FindObjectOfType<ImageConfigTab>(); if (!_inst) _inst = new UnityEngine.GameObject(typeof(ImageConfigTab).ToString()).AddComponent<ImageConfigTab>(); return _inst; }
        }
        public static bool GetHasInstance() { return _inst != null; }



        protected override void SpawnTab()
        {
            // Empties the panel before adding anything, so the intro text is always the first
            // entry.
            ToolConfigPanel.Instance.ClearPanel();

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Betrachten Sie Bilder und 360° Panoramen. Die Bilder werden passend zum 3D-Modell ausgewählt.\n");

            // Returns right after the text when the split screen is up, so neither OpenClose(true)
            // nor the hide button is reached.
            if (ImageVerticalTab.Instance.GetIsDisplayingSplitscreen())
            {
                return;
            }

            ImageVerticalTab.Instance.OpenClose(true);

            // The hide button closes the image view first and then closes the whole tool panel.
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf205'.ToString(), "Bilder ausblenden", delegate () { ImageVerticalTab.Instance.OpenClose(false); EditorInterface.Instance.ToolAdmin.CloseToolPanel(); });
        }
    }
}
