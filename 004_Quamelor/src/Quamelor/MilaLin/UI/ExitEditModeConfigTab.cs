using Quamelor.MilaLin.UI.Edit;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using UnityEngine.UI;
using EditorInterface = Quamelor.Packages.InterfaceDALMERA.EditorInterface;


namespace Quamelor.MilaLin.UI
{
    /// <summary>
    /// The tab that asks whether the edit mode should be left.
    /// </summary>
    public class ExitEditModeConfigTab : BaseConfigTab
    {
        // Fields
        private            static ExitEditModeConfigTab   _inst;
        /// <summary>
        /// The getter looks in the scene first and only creates a new GameObject when none is
        /// found, so a tab placed in the scene is reused rather than duplicated. Unity's overloaded
        /// null check treats a destroyed instance as missing, so it is replaced on the next access.
        /// </summary>
        private            static Raise                   dg;

        // Methods
        /// <summary>
        /// Public static accessor to the instance of the ExitEditModeConfigTab Config Tab.
        /// </summary>
        public static ExitEditModeConfigTab Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<ExitEditModeConfigTab>();
                }

                if (!_inst)
                {
                    _inst = new GameObject(typeof(ExitEditModeConfigTab).ToString()).AddComponent<ExitEditModeConfigTab>();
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
        /// Override to define all UI elements of the available stats for each tool.
        /// </summary>
        protected override void SpawnTab()
        {
            EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddText("Möchten Sie den Bearbeitungs-Modus verlassen?\n");
            // The coroutine runs on EditMode.Instance rather than on this tab, so closing edit
            // mode keeps running even if this tab's object is disabled or destroyed meanwhile.
            EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF52B", "abschliessen", delegate {
                EditMode.Instance.StartCoroutine(EditMode.Instance.CloseEditMode());   
            });
        }
    }
}
