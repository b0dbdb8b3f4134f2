/*
 * Builds unsent UnityWebRequest objects for the server's project lifecycle and approval-request
 * endpoints, each with a path under Core.GetServerPath() and the logged-in account's session
 * cookie. The methods share no state; the caller must send each request, read its result and
 * dispose of it. PUT requests carry a JSON body and content type, while the GET for listing
 * approval requests carries neither.
 */
using Prirevo.AccountUtil;
using Quamelor.BaseDALMERA.Development;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Prirevo.ProjectUtil
{
    internal class LifecycleRequests
    {
        /// <summary>
        /// Each member's ToString() becomes a lowercase URL segment, so renaming a member changes
        /// the endpoint it calls. For example, group with id 7 gives "/approvalrequests/group/7".
        /// </summary>
        public enum RequestOwner
        {
            leader,
            group,
            project
        }

        /// <summary>
        /// The statusAttributes string is sent unchanged as the JSON body, so the caller must
        /// supply valid JSON.
        /// </summary>
        internal static UnityWebRequest SetProjectStatus(long projectId, string statusAttributes)
        {
            UnityWebRequest result = UnityWebRequest.Put(Core.GetServerPath() + "/projects/" + projectId + "/status", statusAttributes);
            result.SetRequestHeader("Cookie", Account.GetCookie());
            result.SetRequestHeader("Content-Type", "application/json");
            return result;
        }

        internal static UnityWebRequest ResetUpdate(long projectId)
        {
            // The body "{}" gives the PUT a non-empty JSON payload that matches the Content-Type
            // header.
            UnityWebRequest result = UnityWebRequest.Put(Core.GetServerPath() + "/projects/" + projectId + "/resetupdate", "{}");
            result.SetRequestHeader("Cookie", Account.GetCookie());
            result.SetRequestHeader("Content-Type", "application/json");
            return result;
        }

        internal static UnityWebRequest GetRequests(RequestOwner owner, long id)
        {
            UnityWebRequest result = UnityWebRequest.Get(Core.GetServerPath() + "/approvalrequests/" + owner.ToString() + "/" + id);
            result.SetRequestHeader("Cookie", Account.GetCookie());
            return result;
        }

        internal static UnityWebRequest AcceptRequest(long requestId)
        {
            // This log runs only when debugging is enabled and is not limited to errors. The later
            // "Done" message means the request was built, not sent.
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("LifecycleRequests::AcceptRequest");
            }
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/approvalrequests/" + requestId + "/accept", "{}");
            www.SetRequestHeader("Cookie", Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("LifecycleRequests::AcceptRequest: Done");
            }
            return www;
        }

        internal static UnityWebRequest RejectRequest(long requestId)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("LifecycleRequests::RejectRequest");
            }
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/approvalrequests/" + requestId + "/reject", "{}");
            www.SetRequestHeader("Cookie", Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("LifecycleRequests::RejectRequest: Done");
            }
            return www;
        }
    }
}
