using System.Security.Cryptography;
#if UNITY_EDITOR || UNITY_STANDALONE_WIN || UNITY_STANDALONE_LINUX || UNITY_WSA || UNITY_HOLOLENS
using System.Windows.Forms;
#endif
using Microsoft.Win32;
using System.Security;

using System.Collections;
using System.Collections.Generic;
using Quamelor;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Development;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Prirevo;
using Prirevo.DataUtil;
using Prirevo.AccountUtil;
using Prirevo.ProjectUtil;
using Prirevo.GroupUtil;
using UnityEngine;
using UnityEngine.UI;

public class SharingResponseWindow : MonoBehaviour
{
    public static SharingResponseWindow WorldReference;

    [Header("Connections")]
    public GameObject Panel;
    public RectTransform ResponseParent;
    public GameObject Message;

    [Header("Resources")]
    public GameObject EntryPrefab;

    protected bool IsSetUp = false;
    protected bool IsAwoken = false;

    private bool IsOpen;

    private string MessageTitle = "Sie haben unbeantwortete Teilen-Anfragen";

    private List<ProjectShareRequestData> AddProjectRequests = new List<ProjectShareRequestData>();
    private List<ApprovalShareRequestData> UpdateProjectRequests = new List<ApprovalShareRequestData>();

    private List<SharingResponseEntry> Entries = new List<SharingResponseEntry>();

    public bool GetHasAnyOpenRequests()
    {
        return AddProjectRequests.Count > 0 || UpdateProjectRequests.Count > 0;
    }

    protected void Awake()
    {
        if (!IsAwoken)
        {
            IsAwoken = true;
            WorldReference = this;
        }
    }

    public void SetUp()
    {
        Awake();
        IsSetUp = true;
    }

    public IEnumerator RefreshResponseRequests()
    {
        DBug.Log(string.Empty, "SharingResponseWindow::RefreshResponseRequests");
        BaseLoadingScreen.Instance.StartLoading("lädt", "SharingResponseWindow::RefreshResponseRequests");
        BaseLoadingScreen.Instance.AddPhase("anfragen");

        Clear();

        //Get all requests of sharing
        yield return StartCoroutine(ProjectSharing.GetRequestsForLeader((long)Account.GetLoggedInAccountDetails().GetId(), OnReceivedSharingRequests));
        yield return StartCoroutine(Lifecycle.GetApprovalRequestsForLeader((long)Account.GetLoggedInAccountDetails().GetId(), OnReceivedApprovalRequests));

        DBug.Log("Requests received", "SharingResponseWindow::RefreshResponseRequests", VerbosityLevel.Processes);

        //if admin
        if (Account.GetLoggedInAccountDetails().GetIsAdmin(false))
        {
            DBug.Log("Admin", "SharingResponseWindow::RefreshResponseRequests");
            yield return StartCoroutine(ProjectSharing.GetRequestsForGroup(Database.GetDatabase().GetPublicGroupId(), OnReceivedSharingRequests));
            yield return StartCoroutine(Lifecycle.GetApprovalRequestsForGroup(Database.GetDatabase().GetPublicGroupId(), OnReceivedApprovalRequests));
        }

        //send message to user
        if (AddProjectRequests.Count > 0 || UpdateProjectRequests.Count > 0)
            SendMessage();
        else
            ClearMessage();

        DBug.Log("Messages updated", "SharingResponseWindow::RefreshResponseRequests", VerbosityLevel.Processes);

        RefreshInterface();

        BaseLoadingScreen.Instance.StopLoading("SharingResponseWindow::RefreshResponseRequests");
    }

    //*************$ INTERFACE $*************//

    private void RefreshInterface()
    {
        DBug.Log(string.Empty, "SharingResponseWindow::RefreshInterface");
        if (!IsOpen)
        {
            DBug.Log("Abort", "SharingResponseWindow::RefreshInterface");
            return;
        }

        ClearInterface();
        if (GetHasAnyOpenRequests())
        {
            BuildInterface();
        }
        else
        {
            OpenClose(false);
        }
    }

    private void ClearInterface()
    {
        for (int i = 0; i < Entries.Count; i++)
        {
            Destroy(Entries[i].gameObject);
        }

        Entries.Clear();
    }

    private void BuildInterface()
    {
        SpawnRequests(SharingResponseType.AddProject, AddProjectRequests.ToArray());
        SpawnRequests(SharingResponseType.UpdateProject, UpdateProjectRequests.ToArray());
    }

    private void SpawnRequests(SharingResponseType type, ShareRequestData[] requests)
    {
        for (int i = 0; i < requests.Length; i++)
        {
            GameObject go = Instantiate(EntryPrefab, ResponseParent);
            SharingResponseEntry entry = go.GetComponent<SharingResponseEntry>();
            Entries.Add(entry);
            entry.SetUp(this, i, type, requests[i]);
        }
    }

    //*************$ INTERACTION $*************//

    /// <summary>
    /// Call this when the user presses the open button.
    /// </summary>
    public void OnClickOpen()
    {
        OpenClose(true);
    }

    /// <summary>
    /// Call this when the user presses the close button.
    /// </summary>
    public void OnClickClose()
    {
        OpenClose(false);
    }

    //*************$ DATA GENERATION $*************//

    private void OnReceivedSharingRequests(string message)
    {
        DBug.Log(message, "SharingResponseWindow::OnReceivedSharingRequests");
        AddProjectRequests.AddRange(JSONDataAccessor.JSONNodeToList<ProjectShareRequestData>(JSONNode.Parse(message)));
    }

    private void OnReceivedApprovalRequests(string message)
    {
        DBug.Log(message, "SharingResponseWindow::OnReceivedSharingRequests");
        UpdateProjectRequests.AddRange(JSONDataAccessor.JSONNodeToList<ApprovalShareRequestData>(JSONNode.Parse(message)));
    }

    private void Clear()
    {
        AddProjectRequests = new List<ProjectShareRequestData>();
        UpdateProjectRequests = new List<ApprovalShareRequestData>();
    }

    //*************$ MESSAGE $*************//

    private void SendMessage()
    {
        MessageWindow.Instance.AddNewMessage(new MessageData(Message, MessageTitle));
    }

    private void ClearMessage()
    {
        MessageWindow.Instance.DeleteMessage(new MessageData(Message, MessageTitle));
    }

    public void OpenClose(bool doOpen)
    {
        IsOpen = doOpen;
        Panel.SetActive(IsOpen);

        if (IsOpen)
        {
            ClearInterface();
            StartCoroutine(RefreshResponseRequests());
            EditorInterface.Instance.CloseAllPanels();
        }

        DBug.Log(doOpen, "SharingResponseWindow::OpenClose");
    }

    public bool GetHasAnOpenRequest_Approval(ProjectMetadata project)
    {
        foreach (ApprovalShareRequestData request in UpdateProjectRequests)
        {
            if (request.GetProject().GetId() == project.GetId())
                return true;
        }

        return false;
    }
}
