/*
 * Wraps a group's JSON record in typed getters and builds the group requests for the server.
 * GroupData reads its fields from the Data node it inherits from JSONDataAccessor, and turns
 * nested nodes into AccountData and ProjectMetadata objects. GroupRequests joins the server base
 * path from Prirevo.Core with a group route and attaches the cookie from Account.GetCookie. It
 * returns each request unsent, so the caller sends it and reads the response. Requests that carry
 * a body take it as JSON text that the caller has already serialized.
 */
using System;
using System.Runtime.Remoting;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.AccountUtil;
using Prirevo.ProjectUtil;
using UnityEngine;
using UnityEngine.Networking;

namespace Prirevo.GroupUtil
{
    public class GroupData : JSONDataAccessor
    {
        /// <summary>
        /// Passes an empty string to the base constructor, while the JSONNode overload below wraps
        /// a record that is already parsed.
        /// </summary>
        public GroupData() : base("")
        {
        }

        public GroupData(JSONNode data) : base(data)
        {
        }

        public Id<GroupId> GetId()
        {
            // Reads the id as a long and wraps it in Id<GroupId>, which keeps it a different type
            // from Id<ProjectId> and the other typed ids.
            return new Id<GroupId>(Data["id"].AsLong);
        }

        public string GetName()
        {
            // The node is converted to a string when it is returned, so the caller gets text
            // rather than a JSONNode.
            return Data["name"];
        }

        public string GetDescription()
        {
            return Data["description"];
        }

        public bool GetIsPublic()
        {
            // Reads the flag through AsBool, so the node's own conversion decides the result when
            // the field is missing.
            return Data["isPublic"].AsBool;
        }

        public AccountData GetLeader()
        {
            // Wraps the nested leader object in a new AccountData on each call, and no instance is
            // kept between calls.
            return new AccountData(Data["leader"]);
        }

        public ProjectMetadata[] GetProjects()
        {
            // Converts the projects array node through the base helper, and builds a new array on
            // each call.
            return JSONNodeToArray<ProjectMetadata>(Data["projects"]);
        }
    }

    /// <summary>
    /// Each builder only creates and configures a UnityWebRequest and never sends it, so the caller
    /// must yield on SendWebRequest itself.
    /// </summary>
    class GroupRequests
    {
        internal static UnityWebRequest GetGroup(long id)
        {
            // The id is appended as a decimal number, so id 42 gives the base path followed by
            // /groups/42.
            UnityWebRequest request = UnityWebRequest.Get(Prirevo.Core.GetServerPath() + "/groups/" + id);
            // The cookie is read when the request is built, so a request built before the session
            // changes still sends the old cookie.
            request.SetRequestHeader("Cookie", Account.GetCookie());
            return request;
        }

        internal static UnityWebRequest GetMembers(long id)
        {
            UnityWebRequest request = UnityWebRequest.Get(Prirevo.Core.GetServerPath() + "/groups/" + id + "/members");
            request.SetRequestHeader("Cookie", Account.GetCookie());
            return request;
        }

        internal static UnityWebRequest GetGroupsFiltered(string requestAttributes)
        {
            // UnityWebRequest.Put is used here to attach the JSON string as the upload body, and
            // the next line switches the method so the server gets a POST that carries that body.
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups/filter", requestAttributes);
            request.method = "POST";
            request.SetRequestHeader("Cookie", Account.GetCookie());
            // The server is told that the body is JSON because the caller passes an already
            // serialized JSON string.
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }
        internal static UnityWebRequest CreateGroup(string requestAttributes)
        {
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups", requestAttributes);
            request.method = "POST";
            request.SetRequestHeader("Cookie", Account.GetCookie());
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }
        internal static UnityWebRequest EditGroup(long id, string requestAttributes)
        {
            // This builder keeps the PUT method from UnityWebRequest.Put, unlike the filter and
            // create builders, which switch to POST.
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups/" + id, requestAttributes);
            request.SetRequestHeader("Cookie", Account.GetCookie());
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        internal static UnityWebRequest SetLeader(long id, string requestAttributes)
        {
            // Only the route suffix picks the action, and the same is true of the member and
            // project builders below, so requestAttributes must hold the JSON that the matching
            // endpoint expects.
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups/" + id + "/leader", requestAttributes);
            request.SetRequestHeader("Cookie", Account.GetCookie());
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        internal static UnityWebRequest AddMember(long id, string requestAttributes)
        {
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups/" + id + "/addmember", requestAttributes);
            request.SetRequestHeader("Cookie", Account.GetCookie());
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        internal static UnityWebRequest AddMemberByEmail(long id, string requestAttributes)
        {
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups/" + id + "/addmemberbyemail", requestAttributes);
            request.SetRequestHeader("Cookie", Account.GetCookie());
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        internal static UnityWebRequest RemoveMember(long id, string requestAttributes)
        {
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups/" + id + "/removemember", requestAttributes);
            request.SetRequestHeader("Cookie", Account.GetCookie());
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        internal static UnityWebRequest AddProject(long id, string requestAttributes)
        {
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups/" + id + "/addproject", requestAttributes);
            request.SetRequestHeader("Cookie", Account.GetCookie());
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        internal static UnityWebRequest RemoveProject(long id, string requestAttributes)
        {
            UnityWebRequest request = UnityWebRequest.Put(Prirevo.Core.GetServerPath() + "/groups/" + id + "/removeproject", requestAttributes);
            request.SetRequestHeader("Cookie", Account.GetCookie());
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        internal static UnityWebRequest DeleteGroup(string id)
        {
            // The id arrives as a string and is appended unchanged, and no body is uploaded with
            // the DELETE.
            UnityWebRequest request = UnityWebRequest.Delete(Prirevo.Core.GetServerPath() + "/groups/" + id);
            request.SetRequestHeader("Cookie", Account.GetCookie());
            return request;
        }
    }
}
