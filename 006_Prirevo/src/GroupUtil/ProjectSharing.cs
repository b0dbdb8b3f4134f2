/*
 * Coroutines for sharing a project with a group. They create a share request by group id or by
 * group name, list requests by leader, group or project, accept or reject a request, and abort
 * one. Each method sends a request built by ShareRequests and passes it to Core.DebugWebRequest.
 * The callback receives the response text only when that call returns true, a callback was given
 * and the request has a download handler.
 */
using System.Collections;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using UnityEngine.Networking;

namespace Prirevo.GroupUtil
{
    public class ProjectSharing
    {
        /// <summary>
        /// Shared by the three public list methods, which differ only in the owner value they pass.
        /// </summary>
        private static IEnumerator GetRequests(ShareRequests.RequestOwner owner, long id, SetString callback = null)
        {
            UnityWebRequest www = ShareRequests.GetRequests(owner, id);
            yield return www.SendWebRequest();
            bool debugResult = Core.DebugWebRequest(www, callback);
            // A false result from DebugWebRequest skips this callback.
            if (callback != null && debugResult)
            {
                if (www.downloadHandler != null)
                {
                    callback(Core.GetDownloadHandlerTextSafely(www.downloadHandler));
                }
            }
        }

        public static IEnumerator CreateRequestById(long groupId, long projectId, SetString callback = null)
        {
            JSONNode requestData = JSONNode.Empty();
            requestData["groupId"] = groupId;
            requestData["projectId"] = projectId;
            
            // By id, the request posts to /sharerequests with a body holding groupId and
            // projectId, for example 3 and 9.
            UnityWebRequest www = ShareRequests.CreateRequest(ShareRequests.RequestBy.groupId, requestData.ToString());
            yield return www.SendWebRequest();
            bool debugResult = Core.DebugWebRequest(www, callback);
            if (callback != null && debugResult)
            {
                if (www.downloadHandler != null)
                {
                    callback(Core.GetDownloadHandlerTextSafely(www.downloadHandler));
                }
            } 
        }

        public static IEnumerator TryCreateRequestByName(string groupName, long projectId, SetString callback = null)
        {
            JSONNode requestData = JSONNode.Empty();
            requestData["groupName"] = groupName;
            requestData["projectId"] = projectId;

            // By name, the request posts groupName and projectId to /sharerequests/byname.
            UnityWebRequest www = ShareRequests.CreateRequest(ShareRequests.RequestBy.groupName, requestData.ToString());
            yield return www.SendWebRequest();
            bool debugResult = Core.DebugWebRequest(www, callback);
            if (callback != null && debugResult)
            {
                if (www.downloadHandler != null)
                {
                    callback(Core.GetDownloadHandlerTextSafely(www.downloadHandler));
                }
            }
        }

        public static IEnumerator GetRequestsForLeader(long leaderId, SetString callback)
        {
            // Waits for the inner coroutine, so its callback has either run or been skipped by the
            // time this one ends.
            yield return Core.StartCoroutine(GetRequests(ShareRequests.RequestOwner.leader, leaderId, callback));
        }
        
        public static IEnumerator GetRequestsForGroup(long id, SetString callback)
        {
            yield return Core.StartCoroutine(GetRequests(ShareRequests.RequestOwner.group, id, callback));
        }
        
        public static IEnumerator GetRequestsForProject(long id, SetString callback)
        {
            yield return Core.StartCoroutine(GetRequests(ShareRequests.RequestOwner.project, id, callback));
        }

        public static IEnumerator AnswerRequest(long requestId, bool accept, SetString callback = null)
        {
            // An accept value of true goes to .../accept and false goes to .../reject, both sent
            // as PUT.
            UnityWebRequest www = accept ? ShareRequests.AcceptRequest(requestId) : ShareRequests.RejectRequest(requestId);
            
            yield return www.SendWebRequest();
            bool debugResult = Core.DebugWebRequest(www, callback);
            if (callback != null && debugResult)
            {
                if (www.downloadHandler != null)
                {
                    callback(Core.GetDownloadHandlerTextSafely(www.downloadHandler));
                }
            }
        }

        public static IEnumerator AbortRequest(long requestId, SetString callback = null)
        {
            UnityWebRequest www = ShareRequests.AbortRequest(requestId);

            yield return www.SendWebRequest();
            bool debugResult = Core.DebugWebRequest(www, callback);
            if (callback != null && debugResult)
            {
                // ShareRequests.AbortRequest attaches no download handler, so this branch never
                // runs for an abort.
                if (www.downloadHandler != null)
                {
                    callback(Core.GetDownloadHandlerTextSafely(www.downloadHandler));
                }
            }
        }
    }
}
