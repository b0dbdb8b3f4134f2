/*
 * Builds, without sending, the join-request calls: create, list by leader or by account, accept,
 * reject and delete. Each one targets /joinrequests on the server base path and carries the
 * account cookie.
 */
using System;
using UnityEngine.Networking;

namespace Prirevo.GroupUtil
{
    internal class JoinRequests
    {
        /// <summary>
        /// The member names are used verbatim as a URL path segment by GetRequests.
        /// </summary>
        public enum RequestOwner
        {
            leader,
            account
        }
        
        internal static UnityWebRequest CreateRequest(string requestAttributes)
        {
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/joinrequests", requestAttributes);
            // Put uploads the string as raw bytes, unlike a string passed to UnityWebRequest.Post,
            // which is URL-encoded as form data. Switching the method to POST keeps the JSON body
            // as it is.
            www.method = "POST";
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            return www;
        }
        
        internal static UnityWebRequest GetRequests(RequestOwner owner, long id)
        {
            // For example, owner leader with id 42 gives /joinrequests/leader/42.
            UnityWebRequest www = UnityWebRequest.Get(Core.GetServerPath() + "/joinrequests/" + owner + "/" + id);
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            return www;
        }
        
        internal static UnityWebRequest AcceptRequest(long requestId)
        {
            // Accept and reject send an empty PUT body, and the request id in the path identifies
            // the target.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/joinrequests/" + requestId + "/accept", "");
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            return www;
        }
        
        internal static UnityWebRequest RejectRequest(long requestId)
        {
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/joinrequests/" + requestId + "/reject", "");
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            return www;
        }

        /// <summary>
        /// Deletes the join request with this id. No download handler is attached, so no reply body
        /// is kept.
        /// </summary>
        internal static UnityWebRequest DeleteGroup(string requestId)
        {
            UnityWebRequest www = UnityWebRequest.Delete(Core.GetServerPath() + "/joinrequests/" + requestId);
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            return www;
        }
    }
}
