using Quamelor.BaseDALMERA.Development;
using UnityEngine;
using Quamelor.BaseDALMERA.UI;

namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
    /// <summary>
    /// This is the Right panel of the tool interface,
    /// all tools that change viewer parameters or similar to that.
    /// Contains custom tool view setups and/or Quick Tools.
    /// </summary>
    public class PanelRight : MonoBehaviour
    {
        [Header("Connections")]
        public BigToolAnimatedTab AnimatedBigToolTab;
        public HorizontalAnimatedTab AnimatedQuickToolTab;
        public QuickToolLayer QuickToolLayer;

        protected bool IsSetUp;

        protected static PanelRight _inst;
        public static PanelRight Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<PanelRight>(); }
                if (!_inst) { _inst = new GameObject(typeof(PanelRight).ToString()).AddComponent<PanelRight>(); }
                return _inst;
            }
        }
       
        /// <summary>
        /// The tabs are set up before QuickToolLayer, whose SetUp may animate its details tab right
        /// away from the saved preference.
        /// </summary>
        public void SetUp()
        {
            // The flag is set before the child setups run.
            IsSetUp = true;
            AnimatedBigToolTab.SetUp();
            AnimatedQuickToolTab.SetUp();
            QuickToolLayer.SetUp();
        }
    }
}
