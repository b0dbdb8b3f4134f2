/*
 * Holds one group row with a name label and a toggle: SetUp stores the group and shows its name,
 * and GetIsEnabled reports whether the toggle is on.
 */
using Quamelor.BaseDALMERA.Development;
using Prirevo.GroupUtil;
using Prirevo.DataUtil;
using UnityEngine;
using UnityEngine.UI;
using Quamelor.ArchStructureDALMERA;
using Prirevo.ProjectUtil;


namespace Quamelor.MilaLin.Lifecycle {
    public class ApproverSelectionEntry : MonoBehaviour {
        public static ApproverSelectionEntry WorldReference = null;

        [Header("Connections")]
        public Text GroupName = null;
        public Toggle GroupToggle = null;

        private GroupData GroupData = null;

        protected bool IsSetUp = false;
        protected new bool IsAwoken = false;

        public ApproverSelectionEntry() {

        }

        protected void Awake() {
            if (!IsAwoken) {
                IsAwoken = true;
            }
        }

        /// <summary>
        /// GroupName must already be assigned, because the label is set right away. Awake is called
        /// directly so its flag is set even before Unity runs it.
        /// </summary>
        public void SetUp(GroupData groupData) {
            Awake();

            IsSetUp = true;

            GroupData = groupData;
            GroupName.text = GroupData.GetName();
        }

        public bool GetIsEnabled() {
            return GroupToggle.isOn;
        }

        public GroupData GetGroupData() {
            return GroupData;
        }
    }
}
