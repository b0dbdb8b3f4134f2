// ProjectUtil
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;

namespace Prirevo.ProjectUtil
{
    public class Lifecycle
    {
        /* ---------------------------------------------------------------------------
           Function Section
           --------------------------------------------------------------------------- */
        public static IEnumerator SetProjectStatus(long projectId, JSONNode statusAttributes, SetString callback = null)
        {
            // The status attributes are turned into a string here, and LifecycleRequests builds
            // the actual request from the project id and that string.
            UnityWebRequest www = LifecycleRequests.SetProjectStatus(projectId, statusAttributes.ToString());
            // Yielding the send operation suspends this coroutine until the request has completed,
            // so the checks below see the finished response.
            yield return www.SendWebRequest();
            // The returned flag gates the callback below; the callback is also handed to
            // DebugWebRequest itself.
            bool success = Core.DebugWebRequest(www, callback, true);
            // The response text is passed on only when a callback exists, the request succeeded
            // and there is a download handler; in any other case the coroutine ends without
            // calling back.
            if((callback != null) &&
                success &&
                (www.downloadHandler != null))
            {
                string resultText = Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");
                callback.Invoke(resultText);
            }
        }

        /// <summary>
        /// Requests the UPDATE target status. StartUpdate and AbortApproval both send exactly this
        /// request.
        /// </summary>
        private static IEnumerator SetStatusUpdate(long projectId, SetString callback = null)
        {
            JSONNode statusAttribs = JSONNode.Empty();
            statusAttribs["targetStatus"] = "UPDATE";

            // Starting the inner coroutine through Core and yielding it makes this coroutine
            // finish only after SetProjectStatus has handled the response.
            yield return Core.StartCoroutine(SetProjectStatus(projectId, statusAttribs, callback));
        }

        /// <summary>
        /// Requests the RELEASED target status. ForceUpdate and ApplyApprovedUpdate both reach the
        /// server through this method.
        /// </summary>
        private static IEnumerator SetStatusReleased(long projectId, SetString callback = null)
        {
            JSONNode statusAttribs = JSONNode.Empty();
            statusAttribs["targetStatus"] = "RELEASED";

            yield return Core.StartCoroutine(SetProjectStatus(projectId, statusAttribs, callback));
        }
        
        /// <summary>
        /// The owner value tells LifecycleRequests what kind of entity the id belongs to. The
        /// public wrappers below pass leader, group or project.
        /// </summary>
        private static IEnumerator GetApprovalRequests(LifecycleRequests.RequestOwner owner, long id, SetString callback = null)
        {
            UnityWebRequest www = LifecycleRequests.GetRequests(owner, id);
            yield return www.SendWebRequest();
            bool success = Core.DebugWebRequest(www, callback, true);
            if((callback != null) &&
               success &&
                www.downloadHandler != null)
            {
                string resultText = Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");
                callback.Invoke(resultText);
            }
        }


        /* ---------------------------------------------------------------------------
           Section Actions
           --------------------------------------------------------------------------- */

        public static IEnumerator StartUpdate(long projectId, SetString callback = null)
        {
            yield return Core.StartCoroutine(SetStatusUpdate(projectId, callback));
        }

        /// <summary>
        /// Unlike StartUpdate, this sends its own dedicated request from LifecycleRequests instead
        /// of a target status. The response is handled in the same way as in SetProjectStatus.
        /// </summary>
        public static IEnumerator ResetUpdate(long projectId, SetString callback = null)
        {
            UnityWebRequest www = LifecycleRequests.ResetUpdate(projectId);
            yield return www.SendWebRequest();
            bool success = Core.DebugWebRequest(www, callback, true);
            if((callback != null) &&
               success &&
               www.downloadHandler != null)
            {
                string resultText = Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");
                callback.Invoke(resultText);
            }
        }
        
        /// <summary>
        /// Asks for the APPROVAL status, listing the approver groups and the autoRelease flag in
        /// one JSON body. approverGroupIds is read through Length, so it must not be null. An empty
        /// array still sends an empty id list.
        /// </summary>
        public static IEnumerator SubmitUpdate(long projectId, long[] approverGroupIds, bool autoRelease = true, SetString callback = null)
        {
            const string IdKey = "approverGroupIds";
            JSONNode statusAttribs = JSONNode.Empty();
            statusAttribs["targetStatus"] = "APPROVAL";
            statusAttribs[IdKey] = new JSONArray();
            for(int i = 0; i < approverGroupIds.Length; i++)
            {
                // Each id is written in turn under index -1 of the array created above. For ids
                // {4, 9} the loop runs twice, once for each id.
                statusAttribs[IdKey][-1] = approverGroupIds[i];
            }
            statusAttribs["autoRelease"] = autoRelease;
            
            // Logs the complete body before it is sent.
            DBug.Log(statusAttribs.ToString(), "Prirevo.ProjectLifecycle::SubmitUpdate");

            yield return Core.StartCoroutine(SetProjectStatus(projectId, statusAttribs, callback));
        }

        /// <summary>
        /// Sends the same UPDATE status as StartUpdate.
        /// </summary>
        public static IEnumerator AbortApproval(long projectId, SetString callback = null)
        {
            yield return Core.StartCoroutine(SetStatusUpdate(projectId, callback));
        }

        /// <summary>
        /// Sends the same RELEASED status as ApplyApprovedUpdate; the two methods differ only in
        /// name.
        /// </summary>
        public static IEnumerator ForceUpdate(long projectId, SetString callback = null)
        {
            yield return Core.StartCoroutine(SetStatusReleased(projectId, callback));
        }

        public static IEnumerator ApplyApprovedUpdate(long projectId, SetString callback = null)
        {
            yield return Core.StartCoroutine(SetStatusReleased(projectId, callback));
        }

        public static IEnumerator GetApprovalRequestsForLeader(long leaderId, SetString callback = null)
        {
            yield return Core.StartCoroutine(GetApprovalRequests(LifecycleRequests.RequestOwner.leader, leaderId, callback));
        }

        public static IEnumerator GetApprovalRequestsForGroup(long groupId, SetString callback = null)
        {
            yield return Core.StartCoroutine(GetApprovalRequests(LifecycleRequests.RequestOwner.group, groupId, callback));
        }

        public static IEnumerator GetApprovalRequestsForProject(long projectId, SetString callback = null)
        {
            yield return Core.StartCoroutine(GetApprovalRequests(LifecycleRequests.RequestOwner.project, projectId, callback));
        }
        
        /// <summary>
        /// accept chooses between the accept and reject requests for the given request id.
        /// Everything after that matches the other direct requests.
        /// </summary>
        public static IEnumerator AnswerApprovalRequest(long requestId,  bool accept, SetString callback = null)
        {
            UnityWebRequest www = accept ?
                                LifecycleRequests.AcceptRequest(requestId) :
                                LifecycleRequests.RejectRequest(requestId);

            yield return www.SendWebRequest();
            bool success = Core.DebugWebRequest(www, callback, true);
            if((callback != null) &&
               success &&
               www.downloadHandler != null)
            {
                string resultText = Core.GetDownloadHandlerTextSafely(www.downloadHandler, ".none");
                callback.Invoke(resultText);
            }
        }
    }
}
