/*
 * Config tab that opens the focused project's info as soon as it spawns. It then lists an intro
 * text, a toggle, a separator and a button that opens the same info again.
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
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA.Data.Geometry;

namespace Quamelor.MilaLin.UI
{
    public class InfoConfigTab : BaseConfigTab
    {
        private static InfoConfigTab _inst;

        public InfoConfigTab() { }
        /// <summary>
        /// Finds the tab in the scene or creates it on a new GameObject. Unlike the sibling tabs,
        /// there is no GetHasInstance here.
        /// </summary>
        public static InfoConfigTab Instance
        {
            get { if (!_inst) _inst = FindObjectOfType<InfoConfigTab>(); if (!_inst) _inst = new UnityEngine.GameObject(typeof(InfoConfigTab).ToString()).AddComponent<InfoConfigTab>(); return _inst; }
        }



        protected override void SpawnTab()
        {
            // Runs before any list entry is added, so the info opens immediately even though the
            // button below offers the same action.
            ProjectInfoTab.Instance.OpenProjectInfoOfFocussedProject();

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Hier finden Sie Informationen zum Projekt.\n");

            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddToggle("Nur relevante Informationen", false, '\uf204'.ToString(), '\uf205'.ToString(), null);

            // Spacer, divider and spacer separate the toggle from the info button below.
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddSpacer();
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddDivider();
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddSpacer();

            // The method group is bound to the ProjectInfoTab instance resolved at spawn time, not
            // at click time.
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton("\uf192", "Projekt-Informationen", ProjectInfoTab.Instance.OpenProjectInfoOfFocussedProject);
        }

    }

}
