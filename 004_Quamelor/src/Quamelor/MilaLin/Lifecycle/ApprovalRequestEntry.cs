/*
 * UI row for a single approval request. SetUp reads the "group" and "status" fields from a JSON
 * node, shows the group name and picks the status icon text. Clicking a rejected request asks
 * LifecycleApproval to open its rejected-approval options; pending and accepted requests do
 * nothing on click.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.JSON;
using UnityEngine.UI;

namespace Quamelor.MilaLin.Lifecycle
{
    public class ApprovalRequestEntry : MonoBehaviour
    {
        public static ApprovalRequestEntry WorldReference;

        //Public
        [Header("Connections")]
        public Text     GroupName;
        public Text     StatusIcon;
        public Button   EntryButton;

        [Header("Attributes")]
        public string   StatusIconPending;
        public string   StatusIconAccepted;
        public string   StatusIconRejected;

        //Private
        private JSONNode RequestData;

        //Protected
        protected bool IsSetUp;
        protected bool IsAwoken;

        private RequestStatus Status;

        //Events
        protected void Awake()
        {
            if (!IsAwoken)
            {
                IsAwoken = true;
                // Each newly awakened entry overwrites this static, so it points to the most
                // recently created row.
                WorldReference = this;
            }
        }

        public void SetUp(JSONNode requestData)
        {
            // IsAwoken guards the body, so calling Awake here as well as from Unity runs it only
            // once.
            Awake();
            IsSetUp = true;

            RequestData = requestData;
            GroupName.text = requestData["group"];
            // The status string is converted by GroupSelection; any value that matches no case
            // falls back to the pending icon in ApplyStatus.
            ApplyStatus(GroupSelection.GetRequestStatusFromString(requestData["status"]));
        }

        public void OnClick()
        {
            // Only Rejected has a click action; the other cases fall through without effect.
            switch (Status)
            {
                case RequestStatus.Pending:
                    break;
                case RequestStatus.Accepted:
                    break;
                case RequestStatus.Rejected:
                    LifecycleApproval.WorldReference.OpenRejectedApprovalOptions();
                    break;
                default:
                    break;
            }
        }

        //Private
        private void ApplyStatus(RequestStatus status)
        {
            Status = status;
            switch (Status)
            {
                case RequestStatus.Pending:
                    StatusIcon.text = StatusIconPending;
                    break;
                case RequestStatus.Accepted:
                    StatusIcon.text = StatusIconAccepted;
                    break;
                case RequestStatus.Rejected:
                    StatusIcon.text = StatusIconRejected;
                    break;
                default:
                    StatusIcon.text = StatusIconPending;
                    break;
            }
        }
    }
}
