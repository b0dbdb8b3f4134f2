/*
 * Login interface that sets itself up once with the shared user feedback panel and, when the
 * account panel opens, also closes every editor panel and any open config tab.
 */
using Prirevo.UI;
using UnityEngine;
using Quamelor.MilaLin.UI;
using Quamelor.MilaLin.World;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;

namespace Quamelor.MilaLin {
    public class AppLoginInterface : LoginInterface {
        protected void Awake ()
            => SetUp();

        public void SetUp ()
        {
            if (!IsSetUp)
            {
                base.SetUp(PanelUserFeedback.Instance);
            }
        }

        public override void OpenAccountPanel()
        {
            // Ensures set-up even when this runs before Awake.
            SetUp();
            base.OpenAccountPanel();

            EditorInterface.Instance.CloseAllPanels();
            ConfigTabAdmin.Instance.CloseAnyTab();
        }
    }
}
