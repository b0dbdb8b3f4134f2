// Stand-in for the backend that the Prirevo client calls (stubs/Server): groups, and the share and
// join requests that groups answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
	public static class GroupRoutes
	{
		public static void Register(RouteTable routes, Store store)
		{
			routes.Add("POST", "/groups/filter", call => Filter(store, call));
			routes.Add("POST", "/groups", call =>
			{
				JsonObject group = new JsonObject { ["leaderId"] = Store.Long(call.Account["id"]), ["memberIds"] = new JsonArray(Store.Long(call.Account["id"])), ["projectIds"] = new JsonArray(), ["isPublic"] = false };
				Store.Merge(group, call.Json, "id");
				store.Add("groups", group);
				return Reply.Json(store.GroupOut(group));
			});
			routes.Add("GET", "/groups/{id}", call => Found(store, call, group => Reply.Json(store.GroupOut(group))));
			routes.Add("GET", "/groups/{id}/members", call => Found(store, call, group => Reply.Json(new JsonArray(store.Table("accounts").Where(a => Store.HasId(group["memberIds"], Store.Long(a["id"]))).Select(a => (JsonNode)store.AccountOut(a, false)).ToArray()))));
			routes.Add("PUT", "/groups/{id}", call => Found(store, call, group =>
			{
				Store.Merge(group, call.Json, "id", "leaderId", "memberIds", "projectIds");
				return Reply.Json(store.GroupOut(group));
			}));
			routes.Add("PUT", "/groups/{id}/leader", call => Change(store, call, group => group["leaderId"] = Store.Long(call.Json["id"])));
			routes.Add("PUT", "/groups/{id}/addmember", call => Change(store, call, group => Store.SetId(group, "memberIds", Store.Long(call.Json["id"]), true)));
			routes.Add("PUT", "/groups/{id}/removemember", call => Change(store, call, group => Store.SetId(group, "memberIds", Store.Long(call.Json["id"]), false)));
			routes.Add("PUT", "/groups/{id}/addproject", call => Change(store, call, group => Store.SetId(group, "projectIds", Store.Long(call.Json["id"]), true)));
			routes.Add("PUT", "/groups/{id}/removeproject", call => Change(store, call, group => Store.SetId(group, "projectIds", Store.Long(call.Json["id"]), false)));
			routes.Add("PUT", "/groups/{id}/addmemberbyemail", call => Found(store, call, group =>
			{
				JsonObject account = store.Table("accounts").FirstOrDefault(a => string.Equals(Store.Text(a["email"]), Store.Text(call.Json["email"]), StringComparison.OrdinalIgnoreCase));
				if (account == null)
				{
					return Reply.Error(404, "404 Not Found: no account with this email");
				}
				Store.SetId(group, "memberIds", Store.Long(account["id"]), true);
				return Reply.Json(store.GroupOut(group));
			}));
			routes.Add("DELETE", "/groups/{id}", call => Found(store, call, group =>
			{
				store.Remove("groups", call.Id());
				return Reply.Ok("Group deleted");
			}));

			routes.Add("POST", "/sharerequests", call => Share(store, call, store.Find("groups", Store.Long(call.Json["groupId"]))));
			routes.Add("POST", "/sharerequests/byname", call => Share(store, call, store.Table("groups").FirstOrDefault(g => string.Equals(Store.Text(g["name"]), Store.Text(call.Json["groupName"]), StringComparison.OrdinalIgnoreCase))));
			routes.Add("GET", "/sharerequests/{owner}/{id}", call => Reply.Json(store.Requests("sharerequests", call["owner"], call.Id())));
			routes.Add("PUT", "/sharerequests/{id}/accept", call => Answer(store, call, "sharerequests", "ACCEPTED", (group, request) => Store.SetId(group, "projectIds", Store.Long(request["projectId"]), true)));
			routes.Add("PUT", "/sharerequests/{id}/reject", call => Answer(store, call, "sharerequests", "REJECTED", null));
			routes.Add("DELETE", "/sharerequests/{id}", call => Delete(store, call, "sharerequests"));

			routes.Add("POST", "/joinrequests", call =>
			{
				JsonObject group = store.Find("groups", Store.Long(call.Json["groupId"]));
				if (group == null)
				{
					return Reply.Error(404, "404 Not Found: group");
				}
				long account = call.Json["accountId"] != null ? Store.Long(call.Json["accountId"]) : Store.Long(call.Account["id"]);
				return Reply.Json(store.RequestOut(store.Add("joinrequests", new JsonObject { ["accountId"] = account, ["groupId"] = Store.Long(group["id"]), ["status"] = "PENDING" })));
			});
			routes.Add("GET", "/joinrequests/{owner}/{id}", call => Reply.Json(store.Requests("joinrequests", call["owner"], call.Id())));
			routes.Add("PUT", "/joinrequests/{id}/accept", call => Answer(store, call, "joinrequests", "ACCEPTED", (group, request) => Store.SetId(group, "memberIds", Store.Long(request["accountId"]), true)));
			routes.Add("PUT", "/joinrequests/{id}/reject", call => Answer(store, call, "joinrequests", "REJECTED", null));
			routes.Add("DELETE", "/joinrequests/{id}", call => Delete(store, call, "joinrequests"));
		}

		static Reply Found(Store store, Call call, Func<JsonObject, Reply> handle)
		{
			return AccountRoutes.Found(store, call, handle, "groups");
		}

		static Reply Change(Store store, Call call, Action<JsonObject> change)
		{
			return Found(store, call, group =>
			{
				change(group);
				return Reply.Json(store.GroupOut(group));
			});
		}

		/// <summary>{"filter": {name, leaderId, memberId, pendingJoinRequestAccountId}} -> {data, total}.</summary>
		static Reply Filter(Store store, Call call)
		{
			JsonNode filter = call.Json["filter"];
			IEnumerable<JsonObject> groups = store.Table("groups").Where(g => Store.Text(g["name"]).Contains(Store.Text(filter?["name"]), StringComparison.OrdinalIgnoreCase));
			if (filter?["leaderId"] != null)
			{
				groups = groups.Where(g => Store.Long(g["leaderId"]) == Store.Long(filter["leaderId"]));
			}
			if (filter?["memberId"] != null)
			{
				groups = groups.Where(g => Store.HasId(g["memberIds"], Store.Long(filter["memberId"])));
			}
			if (filter?["pendingJoinRequestAccountId"] != null)
			{
				long account = Store.Long(filter["pendingJoinRequestAccountId"]);
				groups = groups.Where(g => store.Table("joinrequests").Any(r => Store.Long(r["groupId"]) == Store.Long(g["id"]) && Store.Long(r["accountId"]) == account && Store.Text(r["status"]) == "PENDING"));
			}
			return AccountRoutes.Page(groups.Select(g => store.GroupOut(g)).ToList(), call.Json["pagination"]);
		}

		static Reply Share(Store store, Call call, JsonObject group)
		{
			JsonObject project = store.Find("projects", Store.Long(call.Json["projectId"]));
			if (group == null || project == null)
			{
				return Reply.Error(404, "404 Not Found: group or project");
			}
			return Reply.Json(store.RequestOut(store.Add("sharerequests", new JsonObject { ["projectId"] = Store.Long(project["id"]), ["groupId"] = Store.Long(group["id"]), ["status"] = "PENDING" })));
		}

		/// <summary>Sets the request's status; an accepted one also changes its group.</summary>
		static Reply Answer(Store store, Call call, string table, string status, Action<JsonObject, JsonObject> onAccept)
		{
			return AccountRoutes.Found(store, call, request =>
			{
				request["status"] = status;
				JsonObject group = store.Find("groups", Store.Long(request["groupId"]));
				if (group != null && onAccept != null)
				{
					onAccept(group, request);
				}
				return Reply.Json(store.RequestOut(request));
			}, table);
		}

		static Reply Delete(Store store, Call call, string table)
		{
			return AccountRoutes.Found(store, call, request =>
			{
				store.Remove(table, call.Id());
				return Reply.Ok("Request deleted");
			}, table);
		}
	}
}
