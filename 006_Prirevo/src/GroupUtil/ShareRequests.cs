/*
 * Describes share requests and builds their server calls. ShareRequestData reads one request from
 * JSON: its id, the project and group it links, its status as an enum, and a two-line label.
 * ProjectShareRequestData and ApprovalShareRequestData add only constructors. ShareRequests builds
 * the create, list, accept, reject and abort calls under /sharerequests on the server base path,
 * each with the account cookie, and returns them unsent to ProjectSharing.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Prirevo.GroupUtil
{
    public class ShareRequestData : Quamelor.BaseDALMERA.JSON.JSONDataAccessor
   {
        public ShareRequestData() : base("")
        {   
            
        }
        
        public ShareRequestData(Quamelor.BaseDALMERA.JSON.JSONNode data) : base(data)
        {   
            
        }
        
        public virtual long GetId()
        {
            return Data["id"].AsLong;
        }
        
        public ProjectUtil.ProjectMetadata GetProject()
        {
            // Wraps the nested project node, and a new wrapper is made on every call.
            return new ProjectUtil.ProjectMetadata(Data["project"]);
        }
        
        public GroupData GetGroup()
        {
            return new GroupData(Data["group"]);
        }
        
        public ShareRequestStatus GetStatus()
        {
            // The status text is mapped to ShareRequestStatus by name through EnumHelper.
            return Quamelor.BaseDALMERA.EnumHelper.StringToEnum<ShareRequestStatus>((string)Data["status"]);
        }
        
        public string GetDescription()
        {
            // A project A and a group B give "Projekt: A", a line break, then "Gruppe: B". Both
            // wrappers are built anew on each call.
            return "Projekt: " + GetProject().GetName() + "\nGruppe: " + GetGroup().GetName();
        }
   }

    public class ProjectShareRequestData : ShareRequestData
    {
        public ProjectShareRequestData() : base((Quamelor.BaseDALMERA.JSON.JSONNode)null)
        {

        }

        public ProjectShareRequestData(Quamelor.BaseDALMERA.JSON.JSONNode data) : base(data)
        {

        }
    }
    
    public class ApprovalShareRequestData : ShareRequestData
    {
        public ApprovalShareRequestData() : base((Quamelor.BaseDALMERA.JSON.JSONNode)null)
        {

        }

        public ApprovalShareRequestData(Quamelor.BaseDALMERA.JSON.JSONNode data) : base(data)
        {

        }
    }

    internal class ShareRequests
    {
        /// <summary>
        /// The member names form the path segment in GetRequests, so renaming one changes the URL.
        /// </summary>
        public enum RequestOwner
        {
            leader,
            group,
            project
        }

        public enum RequestBy
        {
            groupId,
            groupName
        }
        
        internal static UnityWebRequest CreateRequest(RequestBy inputType, string requestAttributes)
        {
            string path = "/sharerequests";
            // A groupId request posts to /sharerequests, and a groupName request posts to
            // /sharerequests/byname.
            if (inputType == RequestBy.groupName)
            {
                path += "/byname";
            }
            
            
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + path, requestAttributes);
            // Put uploads the JSON string as raw bytes. The method is then set to POST, so the
            // server sees a POST with that body.
            www.method = "POST";
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            return www;
        }
        
        internal static UnityWebRequest GetRequests(RequestOwner owner, long id)
        {
            // For example, owner group with id 7 gives /sharerequests/group/7.
            UnityWebRequest www = UnityWebRequest.Get(Core.GetServerPath() + "/sharerequests/" + owner + "/" + id);
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            return www;
        }
        
        internal static UnityWebRequest AcceptRequest(long requestId)
        {
            // Logs only when debugging is on and not limited to errors.
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("ShareRequests::AcceptRequest");
            }
            // Sends a serialized empty JSON node as the body, with a JSON content type.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/sharerequests/" + requestId + "/accept", Quamelor.BaseDALMERA.JSON.JSONNode.Empty().ToString());
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("ShareRequests::AcceptRequest: Done");
            }
            return www;
        }
        
        internal static UnityWebRequest RejectRequest(long requestId)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("ShareRequests::RejectRequest");
            }
            // Sends a literal {} as the body, with a JSON content type.
            UnityWebRequest www = UnityWebRequest.Put(Core.GetServerPath() + "/sharerequests/" + requestId + "/reject", "{}");
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            www.SetRequestHeader("Content-Type", "application/json");
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("ShareRequests::RejectRequest: Done");
            }
            return www;
        }
        
        internal static UnityWebRequest AbortRequest(long requestId)
        {
            // Sent as DELETE without a download handler, so callers cannot read a reply body.
            UnityWebRequest www = UnityWebRequest.Delete(Core.GetServerPath() + "/sharerequests/" + requestId);
            www.SetRequestHeader("Cookie", AccountUtil.Account.GetCookie());
            return www;
        }
    }
}
