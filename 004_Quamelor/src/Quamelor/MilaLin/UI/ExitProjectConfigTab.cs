using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using EditorInterface = Quamelor.Packages.InterfaceDALMERA.EditorInterface;


namespace Quamelor.MilaLin.UI
{
    /// <summary>
    /// The tab that asks whether the project should be left.
    /// </summary>
    public class ExitProjectConfigTab : BaseConfigTab
    {
        // Fields
        private static ExitProjectConfigTab   _inst;


        // Methods
        /// <summary>
        /// Public static accessor to the instance of the ExitProjectConfigTab Config Tab.
        /// </summary>
        public static ExitProjectConfigTab Instance
        {
            get
            {
                // Unity's overloaded null check treats a destroyed instance as missing, so it is
                // looked up or created again.
                if (!_inst)
                {
                    _inst = FindObjectOfType<ExitProjectConfigTab>();
                }

                if (!_inst)
                {
                    _inst = new GameObject(typeof(ExitProjectConfigTab).ToString()).AddComponent<ExitProjectConfigTab>();
                }

                return _inst;
            }
        }


        /// <summary>
        /// Check if an instance of the type has been set up.
        /// </summary>
        public static bool GetHasInstance()
        {
            return _inst != null;
        }


        /// <summary>
        /// Clear every stat to it's default value.
        /// </summary>
        protected override void ClearStats() {}


        /// <summary>
        /// Override to define all UI elements of the available stats for each tool.
        /// </summary>
        protected override void SpawnTab()
        {
            ClearStats();

            EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddText("Möchten Sie das Projekt verlassen?\n");
            // The method group is bound to the ProjectFocus instance that exists when the tab
            // spawns, and confirming runs UnfocusProject.
            EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddNavigation(DialogNavigationType.Cancel,       ProjectFocus.Instance.UnfocusProject);
        }
    }
}
