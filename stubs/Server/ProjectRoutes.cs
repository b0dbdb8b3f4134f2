// Stand-in for the backend that the Prirevo client calls (stubs/Server): projects, their lifecycle
// status and approval requests, and microsites.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
	public static class ProjectRoutes
	{
		public static void Register(RouteTable routes, Store store)
		{
			routes.Add("POST", "/projects/filter", call => Filter(store, call));
			// An unknown project is answered with "success": false, which the client reads.
			routes.Add("GET", "/projects/{id}", call =>
			{
				JsonObject project = store.Find("projects", call.Id());
				return project == null ? Reply.Error(200, "Project not found") : Reply.Json(store.ProjectOut(project));
			});
			routes.Add("POST", "/projects", call => CreateEdit(store, call, true));
			routes.Add("PUT", "/projects", call => CreateEdit(store, call, false));
			routes.Add("DELETE", "/projects/{id}", call => Found(store, call, project =>
			{
				long id = call.Id();
				store.Remove("projects", id);
				foreach (string table in new[] { "sharerequests", "approvalrequests", "microsites" })
				{
					store.Table(table).RemoveAll(r => Store.Long(r["projectId"]) == id);
				}
				store.Table("groups").ForEach(g => Store.SetId(g, "projectIds", id, false));
				store.DeleteFiles("/Projects/" + id);
				return Reply.Ok("Project deleted");
			}));
			routes.Add("PUT", "/projects/{id}/owner", call => Found(store, call, project =>
			{
				project["ownerId"] = Store.Long(call.Json["id"]);
				return Reply.Json(store.ProjectOut(project));
			}));
			routes.Add("PUT", "/projects/{id}/status", call => Found(store, call, project => SetStatus(store, project, call.Json)));
			routes.Add("PUT", "/projects/{id}/resetupdate", call => Found(store, call, project => SetStatus(store, project, new JsonObject { ["targetStatus"] = "RELEASED" })));

			routes.Add("GET", "/approvalrequests/{owner}/{id}", call => Reply.Json(store.Requests("approvalrequests", call["owner"], call.Id())));
			routes.Add("PUT", "/approvalrequests/{id}/accept", call => AnswerApproval(store, call, "ACCEPTED"));
			routes.Add("PUT", "/approvalrequests/{id}/reject", call => AnswerApproval(store, call, "REJECTED"));

			routes.Add("POST", "/projects/{id}/microsites", call => Found(store, call, project =>
			{
				JsonObject microsite = new JsonObject { ["projectId"] = call.Id() };
				Store.Merge(microsite, call.Json, "id");
				store.Add("microsites", microsite);
				return Reply.Json(new JsonObject { ["success"] = true, ["data"] = MicrositeOut(microsite) });
			}));
			routes.Add("GET", "/projects/{id}/microsites/{type}", call => Reply.Json(new JsonObject
			{
				["data"] = new JsonArray(store.Table("microsites").Where(m => Store.Long(m["projectId"]) == call.Id() && Store.Text(m["type"]) == call["type"]).Select(m => (JsonNode)MicrositeOut(m)).ToArray())
			}));
			routes.Add("PUT", "/microsites/{id}", call => Found(store, call, microsite =>
			{
				Store.Merge(microsite, call.Json, "id", "projectId");
				return Reply.Json(new JsonObject { ["success"] = true, ["data"] = MicrositeOut(microsite) });
			}, "microsites"));
			routes.Add("DELETE", "/microsites/{id}", call => Found(store, call, microsite =>
			{
				store.Remove("microsites", call.Id());
				store.DeleteFiles("/Projects/" + Store.Long(microsite["projectId"]) + "/AN/Microsites/" + call.Id());
				return Reply.Ok("Microsite deleted");
			}, "microsites"));
		}

		static Reply Found(Store store, Call call, Func<JsonObject, Reply> handle, string table = "projects")
		{
			return AccountRoutes.Found(store, call, handle, table);
		}

		/// <summary>
		/// {filter{name, ownerId, groups[], status, isPaid}, pagination} -> {data, total}; isPaid
		/// true keeps the projects with an active subscription, false the others.
		/// </summary>
		static Reply Filter(Store store, Call call)
		{
			JsonNode filter = call.Json["filter"];
			IEnumerable<JsonObject> projects = store.Table("projects");
			string name = Store.Text(filter?["name"]);
			projects = projects.Where(p => Store.Text(p["name"]).Contains(name, StringComparison.OrdinalIgnoreCase));
			if (filter?["ownerId"] != null)
			{
				projects = projects.Where(p => Store.Long(p["ownerId"]) == Store.Long(filter["ownerId"]));
			}
			if (filter?["groups"] is JsonArray groups)
			{
				projects = projects.Where(p => groups.Any(g => Store.HasId(store.Find("groups", Store.Long(g))?["projectIds"], Store.Long(p["id"]))));
			}
			if (filter?["status"] != null)
			{
				projects = projects.Where(p => Store.Text(p["status"]) == Store.Text(filter["status"]));
			}
			if (filter?["isPaid"] is JsonValue paid && paid.TryGetValue(out bool isPaid))
			{
				projects = projects.Where(p => (Store.Text(p["subscriptionStatus"]) == "ACTIVE") == isPaid);
			}
			return AccountRoutes.Page(projects.Select(p => store.ProjectOut(p)).ToList(), call.Json["pagination"]);
		}

		/// <summary>The admin's {"ID", "Name", "Tags": []}: a new project, or new name and tags.</summary>
		static Reply CreateEdit(Store store, Call call, bool create)
		{
			long id = Store.Long(call.Json["ID"]);
			JsonObject project = create ? new JsonObject { ["id"] = id, ["ownerId"] = Store.Long(call.Account["id"]), ["subscriptionStatus"] = "NONE", ["status"] = "RELEASED", ["description"] = "", ["creationDate"] = DateTime.Now.ToString("s"), ["images"] = new JsonArray() } : store.Find("projects", id);
			if (project == null)
			{
				return Reply.Error(404, "404 Not Found: projects " + id);
			}
			project["name"] = Store.Text(call.Json["Name"]);
			project["tag"] = string.Join(", ", (call.Json["Tags"] as JsonArray ?? new JsonArray()).Select(Store.Text));
			if (create)
			{
				store.Add("projects", project);
			}
			return Reply.Json(store.ProjectOut(project));
		}

		/// <summary>
		/// {"targetStatus", approverGroupIds[], autoRelease}: the project takes the status; a move to
		/// APPROVAL asks each approver group, any other move drops the open approval requests.
		/// </summary>
		internal static Reply SetStatus(Store store, JsonObject project, JsonNode attributes)
		{
			long id = Store.Long(project["id"]);
			string target = Store.Text(attributes["targetStatus"]);
			project["status"] = target;
			store.Table("approvalrequests").RemoveAll(r => Store.Long(r["projectId"]) == id);
			if (target == "APPROVAL")
			{
				project["autoRelease"] = attributes["autoRelease"]?.DeepClone() ?? false;
				foreach (JsonNode group in attributes["approverGroupIds"] as JsonArray ?? new JsonArray())
				{
					store.Add("approvalrequests", new JsonObject { ["projectId"] = id, ["groupId"] = Store.Long(group), ["status"] = "PENDING" });
				}
			}
			return Reply.Json(store.ProjectOut(project));
		}

		/// <summary>Once every approver group has accepted, the project is APPROVED (RELEASED with autoRelease).</summary>
		static Reply AnswerApproval(Store store, Call call, string status)
		{
			return Found(store, call, request =>
			{
				request["status"] = status;
				long projectId = Store.Long(request["projectId"]);
				JsonObject project = store.Find("projects", projectId);
				if (project != null && store.Table("approvalrequests").Where(r => Store.Long(r["projectId"]) == projectId).All(r => Store.Text(r["status"]) == "ACCEPTED"))
				{
					project["status"] = project["autoRelease"] is JsonValue auto && auto.TryGetValue(out bool release) && release ? "RELEASED" : "APPROVED";
				}
				return Reply.Json(store.RequestOut(request));
			}, "approvalrequests");
		}

		/// <summary>A microsite as the client parses it (MicrositeMetadata's fields and "id").</summary>
		static JsonObject MicrositeOut(JsonObject microsite)
		{
			JsonObject result = (JsonObject)microsite.DeepClone();
			result["micrositeName"] = microsite["name"]?.DeepClone();
			result["url"] = "/Projects/" + Store.Long(microsite["projectId"]) + "/AN/Microsites/" + Store.Long(microsite["id"]) + "/Web";
			return result;
		}
	}
}
