// Stand-in for the backend that the Prirevo client calls (stubs/Server): login, session and
// accounts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
	public static class AccountRoutes
	{
		public static void Register(RouteTable routes, Store store)
		{
			routes.Add("POST", "/login", call => Login(store, call), true);
			routes.Add("POST", "/logout", call =>
			{
				store.Sessions.Remove(call.Cookie);
				return Reply.Ok("Logout successful");
			});
			routes.Add("GET", "/token", call => Reply.Json(new JsonObject { ["token"] = Guid.NewGuid().ToString("N") }));
			routes.Add("GET", "/accounts/self", call => Reply.Json(store.AccountOut(call.Account)));
			routes.Add("POST", "/accounts/filter", call => Filter(store, call));
			routes.Add("POST", "/accounts/register", call => Create(store, call), true);
			routes.Add("POST", "/accounts", call => Create(store, call));
			routes.Add("GET", "/accounts/{id}", call => Found(store, call, account => Reply.Json(store.AccountOut(account))));
			routes.Add("PUT", "/accounts/{id}/password", call => Found(store, call, account =>
			{
				// The principal (the one logged in) confirms with their own password.
				if (Store.Text(call.Json["principlePassword"]) != Store.Text(call.Account["password"]))
				{
					return Reply.Error(403, "Wrong password");
				}
				account["password"] = Store.Text(call.Json["newPassword"]);
				return Reply.Ok("Password changed");
			}));
			routes.Add("PUT", "/accounts/{id}", call => Found(store, call, account =>
			{
				Store.Merge(account, call.Json, "id", "password");
				return Reply.Json(store.AccountOut(account));
			}));
			routes.Add("DELETE", "/accounts/{id}", call => Found(store, call, account =>
			{
				store.Remove("accounts", call.Id());
				return Reply.Ok("Account deleted");
			}));
		}

		/// <summary>Answers with the Set-Cookie "SESSION=...; Path=/; HttpOnly"; a wrong login is a 401.</summary>
		static Reply Login(Store store, Call call)
		{
			string username = Store.Text(call.Json["username"]);
			JsonObject account = store.Table("accounts").FirstOrDefault(a => string.Equals(Store.Text(a["email"]), username, StringComparison.OrdinalIgnoreCase) && Store.Text(a["password"]) == Store.Text(call.Json["password"]));
			if (account == null)
			{
				return Reply.Error(401, "Login failed");
			}
			string token = Guid.NewGuid().ToString("N");
			store.Sessions[token] = Store.Long(account["id"]);
			Reply reply = Reply.Ok("Login successful");
			reply.Headers["Set-Cookie"] = Store.SessionCookie + "=" + token + "; Path=/; HttpOnly";
			return reply;
		}

		static Reply Create(Store store, Call call)
		{
			string email = Store.Text(call.Json["email"]);
			if (email == "" || store.Table("accounts").Any(a => string.Equals(Store.Text(a["email"]), email, StringComparison.OrdinalIgnoreCase)))
			{
				return Reply.Error(409, "Email missing or already registered");
			}
			JsonObject account = new JsonObject { ["role"] = "USER", ["registrationDate"] = DateTime.Now.ToString("s") };
			Store.Merge(account, call.Json, "id");
			store.Add("accounts", account);
			return Reply.Json(store.AccountOut(account));
		}

		/// <summary>{filter{email, firstName, ...}, pagination{offset, limit, sort{field, order}}} -> {data, total}.</summary>
		static Reply Filter(Store store, Call call)
		{
			IEnumerable<JsonObject> accounts = store.Table("accounts");
			if (call.Json["filter"] is JsonObject filter)
			{
				foreach (KeyValuePair<string, JsonNode> pair in filter.Where(p => Store.Text(p.Value) != ""))
				{
					accounts = accounts.Where(a => Store.Text(a[pair.Key]).Contains(Store.Text(pair.Value), StringComparison.OrdinalIgnoreCase)).ToList();
				}
			}
			return Page(accounts.Select(a => store.AccountOut(a)).ToList(), call.Json["pagination"]);
		}

		/// <summary>Sorts and cuts a list as the pagination asks; answers {data, total}.</summary>
		public static Reply Page(List<JsonObject> rows, JsonNode pagination)
		{
			string field = Store.Text(pagination?["sort"]?["field"]);
			if (field != "")
			{
				rows = rows.OrderBy(row => Store.Text(row[field]), StringComparer.Ordinal).ToList();
				if (Store.Text(pagination["sort"]["order"]) == "DESC")
				{
					rows.Reverse();
				}
			}
			long offset = Math.Max(0, Store.Long(pagination?["offset"]));
			long limit = Store.Long(pagination?["limit"]);
			IEnumerable<JsonObject> page = rows.Skip((int)offset);
			if (limit >= 0)
			{
				page = page.Take((int)limit);
			}
			return Reply.Json(new JsonObject { ["data"] = new JsonArray(page.Select(row => (JsonNode)row).ToArray()), ["total"] = rows.Count });
		}

		/// <summary>Runs the handler on the record of the route's id, or answers 404.</summary>
		public static Reply Found(Store store, Call call, Func<JsonObject, Reply> handle, string table = "accounts")
		{
			JsonObject row = store.Find(table, call.Id());
			return row == null ? Reply.Error(404, "404 Not Found: " + table + " " + call["id"]) : handle(row);
		}
	}
}
