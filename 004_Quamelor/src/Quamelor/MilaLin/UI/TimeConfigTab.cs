using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using EditorInterface = Quamelor.Packages.InterfaceDALMERA.EditorInterface;


namespace Quamelor.MilaLin.UI
{
    /// <summary>
    /// The tab that spawns the time entry prefab into its spawner area.
    /// </summary>
    public class TimeConfigTab : BaseConfigTab
    {
        // Fields
        private            static TimeConfigTab   _inst;

        /// <summary>
        /// Assigned in the inspector. An instance that the Instance getter creates has no Prefab
        /// set.
        /// </summary>
        [Header("Connections")]
        public                 GameObject              Prefab;


        // Methods
        /// <summary>
        /// Public static accessor to the instance of the TimeConfigTab Config Tab.
        /// </summary>
        public static TimeConfigTab Instance
        {
            get
            {
                // Unity's overloaded null check treats a destroyed instance as missing, so it is
                // looked up or created again.
                if (!_inst)
                {
                    _inst = FindObjectOfType<TimeConfigTab>();
                }

                if (!_inst)
                {
                    _inst = new GameObject(typeof(TimeConfigTab).ToString()).AddComponent<TimeConfigTab>();
                }

                return _inst;
            }
        }


        /// <summary>
        /// Override to define all UI elements of the available stats for each tool.
        /// </summary>
        protected override void SpawnTab()
        {
            ((ListSpawner)EditorInterface.ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content)).AddEntry(Prefab);
        }
    }
}
