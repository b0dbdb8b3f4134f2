/*
 * Coroutines for group calls: removing a project from a group and searching groups by a filter.
 * Each one builds a JSON body, sends the request from GroupRequests and passes it to
 * Core.DebugWebRequest. Only when the request has no error is the response text handed to the
 * callback.
 */
using System.Collections;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Prirevo.GroupUtil
{
    public class Group
    {
        /// <summary>
        /// Gives a filter object that holds only an empty name, which FindGroups then extends.
        /// </summary>
        protected static JSONNode GetGroupFilterEmpty()
        {
            JSONNode filter = JSONNode.Empty();
            filter["filter"]["name"] = "";
            return filter;
        }
        
        public static IEnumerator RemoveProject(long groupId, long projectId, SetString callback = null)
        {
            Debug.LogWarning("Prirevo.GroupUtil.Group::RemoveProject");
            string result = "";
            JSONNode requestData = JSONNode.Empty();
            // The body names the project by its id, for example id 12, while the group id goes to
            // GroupRequests.RemoveProject.
            requestData["id"] = projectId;
            Debug.LogWarning("Prirevo.GroupUtil.Group::RemoveProject: JSON built");
            UnityWebRequest www = GroupRequests.RemoveProject(groupId, requestData.ToString());
            yield return www.SendWebRequest();
            Debug.LogWarning("Prirevo.GroupUtil.Group::RemoveProject: Sent");
            Core.DebugWebRequest(www, callback);

            if (string.IsNullOrEmpty(www.error))
            {
                result = Core.GetDownloadHandlerTextSafely(www.downloadHandler);
                if (callback != null)
                {
                    callback(result);
                }
            }
            Debug.LogWarning("Prirevo.GroupUtil.Group::RemoveProject: Done");
        }
        
        public static IEnumerator FindGroups(SetString callback, string name = "", long leaderId = -1, long memberId = -1, long pendingJoinRequestAccountId = -1)
        {
            string result = "";
            JSONNode filter = GetGroupFilterEmpty();
            // The value -1 means "do not filter", so the key is left out. For example,
            // FindGroups(cb, "North", leaderId: 5) sends name North and leaderId 5, with no
            // memberId and no pendingJoinRequestAccountId.
            if (leaderId != -1)
                filter["filter"]["leaderId"] = leaderId;
            if (memberId != -1)
                filter["filter"]["memberId"] = memberId;
            if (pendingJoinRequestAccountId != -1)
                filter["filter"]["pendingJoinRequestAccountId"] = pendingJoinRequestAccountId;
            // The name key is always present, and it is empty when no name is given.
            filter["filter"]["name"] = name;
            
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Project.FindGroups: Used Filters: " + filter);
            }
            
            UnityWebRequest www = GroupRequests.GetGroupsFiltered(filter.ToString());
            yield return www.SendWebRequest();
            Core.DebugWebRequest(www, callback);

            // When there is an error, this method does not pass the body to the callback.
            if (string.IsNullOrEmpty(www.error))
            {
                result = Core.GetDownloadHandlerTextSafely(www.downloadHandler);
                callback(result);
            }
        }
    }
}
