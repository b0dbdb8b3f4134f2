using Quamelor.ArchDALMERA.UI;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using EditorInterface = Quamelor.Packages.InterfaceDALMERA.EditorInterface;


namespace Quamelor.MilaLin.UI
{
    /// <summary>
    /// The tab that opens the vista list in the tool config panel.
    /// </summary>
    public class VistaConfigTab : BaseConfigTab
    {
        // Fields
        private            static VistaConfigTab   _inst;


        // Methods
        /// <summary>
        /// Public static accessor to the instance of the VistaConfigTab Config Tab.
        /// </summary>
        public static VistaConfigTab Instance
        {
            get
            {
                // Unity's overloaded null check treats a destroyed instance as missing, so it is
                // looked up or created again.
                if (!_inst)
                {
                    _inst = FindObjectOfType<VistaConfigTab>();
                }

                if (!_inst)
                {
                    _inst = new GameObject(typeof(VistaConfigTab).ToString()).AddComponent<VistaConfigTab>();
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


        protected override void Awake()
        {
            // Base setup runs first, then the vista UI is bound to the tool config panel once for
            // this tab's lifetime.
            base.Awake();

            Vista_UI.Instance.SetUp(EditorInterface.ToolConfigPanel.Instance);
        }

        /// <summary>
        /// Override to define all UI elements of the available stats for each tool.
        /// </summary>
        protected override void SpawnTab()
        {
            // The tab spawns no entries itself. Vista_UI fills the panel it was bound to in Awake.
            Vista_UI.Instance.Open();
        }
    }
}
