/*
 * Config tab that shows a short prompt and a single button which opens the focused project in edit
 * mode.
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

namespace Quamelor.MilaLin.UI
{
    public class EnterEditModeConfigTab : BaseConfigTab
    {
        private static EnterEditModeConfigTab _inst;

        public EnterEditModeConfigTab() { }

        public static EnterEditModeConfigTab Instance
        {
            // Lazily resolves the tab: cached reference first, then a scene search, then a newly
            // created GameObject carrying the component.
            get { if (!_inst) _inst = FindObjectOfType<EnterEditModeConfigTab>(); if (!_inst) _inst = new UnityEngine.GameObject(typeof(EnterEditModeConfigTab).ToString()).AddComponent<EnterEditModeConfigTab>(); return _inst; }
        }
        public static bool GetHasInstance() { return _inst != null; }



        protected override void SpawnTab()
        {
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddText("Geben Sie Ihrem Projekt im Bearbeitungs-Modus den letzten Schliff.\n");
            // The focused project id is read when the button is clicked, not when the tab spawns.
            // The edit-mode coroutine runs on this tab's MonoBehaviour, so it stops if this tab's
            // GameObject is deactivated or destroyed.
            ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.List).AddButton('\uf044'.ToString(), "starten", delegate () { StartCoroutine(Edit.EditMode.Instance.OpenProjectInEditMode(ProjectFocus.Instance.GetFocussedProjectId())); }, null, 0f, 19f, true);
        }

    }

}
