/*
 * Builds, but does not send, UnityWebRequests for the server's project endpoints under
 * Core.GetServerPath() + "/projects". Each request carries the session cookie from
 * Account.GetCookie, and the callers send the requests and read the responses.
 */
using UnityEngine;
using UnityEngine.Networking;
using Prirevo.AccountUtil;

namespace Prirevo.ProjectUtil
{
	class ProjectRequests
	{
		internal static UnityWebRequest CreateProject (string projectAttributes)
		{
			// UnityWebRequest.Put is used so the JSON string becomes the upload body. The method
			// is then switched to POST, so the server receives a POST that carries this body.
			UnityWebRequest request = UnityWebRequest.Put (Core.GetServerPath () + "/projects", projectAttributes);
			request.method = "POST";
			request.SetRequestHeader ("Cookie", Account.GetCookie ());
			request.SetRequestHeader ("Content-Type", "application/json");
			return request;
		}
	
		internal static UnityWebRequest EditProject (string projectAttributes)
		{
			// Same endpoint and body as CreateProject, but it keeps the PUT method, which is what
			// sets an edit apart from a create.
			UnityWebRequest request = UnityWebRequest.Put (Core.GetServerPath () + "/projects", projectAttributes);
			request.SetRequestHeader ("Cookie", Account.GetCookie ());
			request.SetRequestHeader ("Content-Type", "application/json");
			return request;
		}

		internal static UnityWebRequest DeleteProject (string projectId)
		{
			// A DELETE has no body, so no Content-Type header is set.
			UnityWebRequest request = UnityWebRequest.Delete (Core.GetServerPath () + "/projects/" + projectId);
			request.SetRequestHeader ("Cookie", Account.GetCookie ());
			return request;
		}

		internal static UnityWebRequest FindProject (long projectId)
		{
			UnityWebRequest request = UnityWebRequest.Get (Core.GetServerPath () + "/projects/" + projectId);
			request.SetRequestHeader ("Cookie", Account.GetCookie ());
			return request;
		}

		internal static UnityWebRequest FindProjects (string filterAttributes)
		{
			// The filter JSON goes to "/projects/filter" as the body of a POST, built by the same
			// Put-then-switch pattern.
			UnityWebRequest request = UnityWebRequest.Put (Core.GetServerPath () + "/projects/filter", filterAttributes);
			request.method = "POST";
			request.SetRequestHeader ("Cookie", Account.GetCookie ());
			request.SetRequestHeader ("Content-Type", "application/json");
			return request;
		}

		internal static UnityWebRequest SetProjectOwner (long projectId, string filterAttributes)
		{
			// Sends the JSON body as a PUT to "/projects/{id}/owner", for example
			// "/projects/42/owner".
			UnityWebRequest request = UnityWebRequest.Put (Core.GetServerPath () + "/projects/" + projectId + "/owner", filterAttributes);
			request.SetRequestHeader ("Cookie", Account.GetCookie ());
			request.SetRequestHeader ("Content-Type", "application/json");
			return request;
		}
	}
}
