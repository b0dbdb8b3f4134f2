/*
 * Lifecycle stage for project approval, built on LifecycleState with StateType set to APPROVAL.
 * When Refresh finds this stage active, it shows the progress panel and starts a coroutine that
 * clears the old rows, asks the server for the project's approval requests, and spawns one
 * ApprovalRequestEntry per item of the parsed JSON array. The buttons forward to ProjectLifecycle
 * coroutines for forcing an update or aborting approval, and a rejected entry can reopen the
 * rejected-options panel through WorldReference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirevo.ProjectUtil;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.ArchStructureDALMERA;

namespace Quamelor.MilaLin.Lifecycle
{
    public class LifecycleApproval : LifecycleState
    {
        /// <summary>
        /// Static handle that ApprovalRequestEntry uses to reach this stage; it is set in Awake.
        /// </summary>
        public static LifecycleApproval WorldReference;

        //Public
        [Header("Connections")]
        [Header("Connections | Interface")]
        public GameObject           ApprovalProgressPanel;
        public RectTransform        RequestEntryParent;

        public GameObject           RejectedApprovalOptions;

        [Header("Resources")]
        public GameObject           RequestEntryPrefab;

        //Protected
        protected bool IsSetUp;
        protected bool IsAwoken;

        protected JSONNode ApprovalRequests = JSONNode.Empty();
        protected List<ApprovalRequestEntry> Entries = new List<ApprovalRequestEntry>();

        //Events
        protected void Awake()
        {
            if (!IsAwoken)
            {
                IsAwoken = true;
                WorldReference = this;
                // Sets the stage that base.Refresh compares against; it must run before Refresh,
                // which SetUp ensures.
                StateType = ProjectLifecycleStatus.APPROVAL;
            }
        }

        public void SetUp()
        {
            Awake();
            IsSetUp = true;
        }

        //Methods
        public new void Refresh(ProjectLifecycleStatus activeState)
        {
            base.Refresh(activeState);
            ApprovalProgressPanel.SetActive(IsActiveState);

            // Every refresh while this stage is active starts another rebuild; each rebuild clears
            // the entries first.
            if (IsActiveState)
                StartCoroutine(BuildApprovalProgress());

        }

        //Control
        public void OnClickForceUpdate()
        {
            StartCoroutine(ProjectLifecycle.Instance.ForceUpdate());
        }

        public void OnClickAbort()
        {
            StartCoroutine(ProjectLifecycle.Instance.AbortApproval());
        }

        //Callbacks: Server
        private void OnReceivedRequests(string message)
        {
            // Replaces the whole request list; BuildApprovalProgress reads it after the server
            // coroutine finishes.
            ApprovalRequests = JSONNode.Parse(message);
        }

        //Private
        private void ClearApprovalProgress()
        {
            for (int i = 0; i < Entries.Count; i++)
            {
                Destroy(Entries[i].gameObject);
            }
            Entries.Clear();
        }

        //Coroutines
        private IEnumerator BuildApprovalProgress()
        {
            // Existing rows are destroyed before the request so that stale entries are not shown
            // alongside new ones.
            ClearApprovalProgress();
            // Waiting here means the loop below runs only after the server coroutine, and any
            // OnReceivedRequests call it makes, has completed.
            yield return StartCoroutine(Prirevo.ProjectUtil.Lifecycle.GetApprovalRequestsForProject(ProjectLifecycle.Instance.GetProjectId(), OnReceivedRequests));

            
            for (int i = 0; i < ApprovalRequests.Count; i++)
            {
                SpawnEntry(ApprovalRequests[i]);
            }
        }

        //Workers
        private void SpawnEntry(JSONNode requestData)
        {
            GameObject entryObj = Instantiate(RequestEntryPrefab, RequestEntryParent);
            ApprovalRequestEntry entry = entryObj.GetComponent<ApprovalRequestEntry>();

            // SetUp runs before the entry is added to the list.
            entry.SetUp(requestData);
            Entries.Add(entry);
        }

        //Post Stage/OptionSelect
        public void OpenRejectedApprovalOptions()
        {
            RejectedApprovalOptions.SetActive(true);
        }
    }
}
