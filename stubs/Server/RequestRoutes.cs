// Stand-in for the backend that the Prirevo client calls (stubs/Server): the form requests of
// RequestsAPI (002, "/requests/...") that move a project through its lifecycle. Each form names
// the project ("projectid") and comes without a session; the answer is the project.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
	public static class RequestRoutes
	{
		public static void Register(RouteTable routes, Store store)
		{
			routes.Add("POST", "/requests/submitupdate", call => Project(store, call, project => Submit(store, project, call)), true);
			routes.Add("POST", "/requests/resetupdate", call => Project(store, call, project => SetStatus(store, project, "RELEASED")), true);
			routes.Add("POST", "/requests/abortapproval", call => Project(store, call, project => SetStatus(store, project, "UPDATE")), true);
			routes.Add("POST", "/requests/forceupdate", call => Project(store, call, project => SetStatus(store, project, "RELEASED")), true);
			routes.Add("POST", "/requests/applyapprovedupdate", call => Project(store, call, project => SetStatus(store, project, "RELEASED")), true);
		}

		static Reply Project(Store store, Call call, Func<JsonObject, Reply> handle)
		{
			JsonObject project = store.Find("projects", call.Form.TryGetValue("projectid", out string id) && long.TryParse(id, out long projectId) ? projectId : -1);
			return project == null ? Reply.Error(404, "404 Not Found: project") : handle(project);
		}

		static Reply SetStatus(Store store, JsonObject project, string status)
		{
			return ProjectRoutes.SetStatus(store, project, new JsonObject { ["targetStatus"] = status });
		}

		/// <summary>
		/// {projectid, targetgroups "3;17", requirerelease "1"|"0", accountid}: the target groups
		/// are asked for approval (released after it unless a release is required); with none the
		/// update is released at once.
		/// </summary>
		static Reply Submit(Store store, JsonObject project, Call call)
		{
			string[] groups = (call.Form.TryGetValue("targetgroups", out string text) ? text : "").Split(';', StringSplitOptions.RemoveEmptyEntries);
			return ProjectRoutes.SetStatus(store, project, new JsonObject
			{
				["targetStatus"] = groups.Length > 0 ? "APPROVAL" : "RELEASED",
				["approverGroupIds"] = new JsonArray(groups.Select(g => (JsonNode)long.Parse(g)).ToArray()),
				["autoRelease"] = call.Form.TryGetValue("requirerelease", out string require) && require == "0"
			});
		}
	}
}
