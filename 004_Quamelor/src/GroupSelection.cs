using System.Security.Cryptography;
#if UNITY_EDITOR || UNITY_STANDALONE_WIN || UNITY_STANDALONE_LINUX || UNITY_WSA || UNITY_HOLOLENS
using System.Windows.Forms;
#endif
using Microsoft.Win32;
using System.Security;

using System;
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

public class GroupSelection : MonoBehaviour
{
    public static GroupSelection WorldReference;

    protected bool IsSetUp = false;
    protected bool IsAwoken = false;

    public GroupSelection()
    {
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

    public static void GetSelection(GroupData[] groupArray, out bool isPublic, out GroupData publicGroup, out IdDictionary<GroupId, GroupData> groups)
    {
        isPublic = false;
        publicGroup = null;

        groups = new IdDictionary<GroupId, GroupData>();

        for (int i = 0; i < groupArray.Length; i++)
        {
            if (groupArray[i].GetIsPublic())
            {
                isPublic = true;
                publicGroup = groupArray[i];
                continue;
            }

            if (CheckGroupNameIsValid(groupArray[i].GetName()))
                groups.Add(groupArray[i].GetId(), groupArray[i]);
        }
    }

    public static bool CheckGroupNameIsValid(string groupName)
    {
        string name = groupName.ToLower();
        return !(name == "public" || name == "öffentlich");
    }

    public static RequestStatus GetRequestStatusFromString(string value)
    {
        switch (value)
        {
            case "ACCEPTED":
                return RequestStatus.Accepted;
            case "REJECTED":
                return RequestStatus.Rejected;
            case "PENDING":
            default:
                return RequestStatus.Pending;
        }
    }
}
