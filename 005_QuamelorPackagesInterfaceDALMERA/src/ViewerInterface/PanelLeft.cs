/*
 * Left viewer-interface panel holding the tool configuration and info tabs; a single instance is
 * found or created through Instance, and SetUp prepares both tabs.
 */
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
using Quamelor.BaseDALMERA.UI;

namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
    public class PanelLeft : MonoBehaviour
    {
        [Header("Connections")]
        public HorizontalAnimatedTab AnimatedToolConfigTab;
        public HorizontalAnimatedTab AnimatedInfoTab;

        protected bool IsSetUp;

        protected static PanelLeft _inst;
        public static PanelLeft Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<PanelLeft>(); }
                if (!_inst) { _inst = new GameObject(typeof(PanelLeft).ToString()).AddComponent<PanelLeft>(); }
                return _inst;
            }
        }

        public void SetUp()
        {
            // The panel is marked as set up before the tool configuration tab and then the info
            // tab are prepared.
            IsSetUp = true;
            AnimatedToolConfigTab.SetUp();
            AnimatedInfoTab.SetUp();
        }
    }
}
