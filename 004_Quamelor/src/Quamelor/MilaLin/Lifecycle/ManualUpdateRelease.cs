/*
 * Shows a single panel that offers to apply an approved update. StartManualRelease builds the
 * panel. Confirming clears it and runs ProjectLifecycle.Instance.ApplyApprovedUpdate as a
 * coroutine on this component, while closing only clears the panel. The approval state is not
 * checked here.
 */
using Prirevo.ProjectUtil;
using Prirevo.GroupUtil;

using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchStructureDALMERA;
using UnityEngine;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.DataUtil;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.BaseDALMERA.UI;

namespace Quamelor.MilaLin.Lifecycle {
    public class ManualUpdateRelease : MonoBehaviour {
        private static ManualUpdateRelease _inst;
        
        public ManualUpdateRelease() {

        }

        /// <summary>
        /// Finds or creates the component the same way as the other lifecycle panels. The update
        /// coroutine runs on it, so its GameObject has to stay active until the coroutine ends.
        /// </summary>
        public static ManualUpdateRelease Instance {
            get {
                if (!_inst) {
                    _inst = FindObjectOfType<ManualUpdateRelease>();
                }

                if (!_inst) {
                    _inst = new GameObject((typeof(ManualUpdateRelease)).ToString()).AddComponent<ManualUpdateRelease>();
                }

                return _inst;
            }
        }

        public static bool GetHasInstance() {
            return _inst != null;
        }

        protected void OnClickSubmitUpdate() {
            PanelUserFeedback.Instance.ClearPanel();
            StartCoroutine(ProjectLifecycle.Instance.ApplyApprovedUpdate());
        }

        protected void OnClickClose() {
            PanelUserFeedback.Instance.ClearPanel();
        }

        internal void StartManualRelease() {
            PanelUserFeedback.Instance.ClearPanel();
            PanelUserFeedback.Instance.ShowPanel("Update anwenden", "\uF164");

            PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("Alle Bewilligungen wurden erteilt.\nKlicken Sie auf [bestätigen] um das Update anzuwenden.\n");

            PanelUserFeedback.Instance.EndList(DialogNavigationType.OK_ONLY, OnClickClose, OnClickSubmitUpdate);
        }
    }
}
