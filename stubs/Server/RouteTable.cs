// Stand-in for the backend that the Prirevo client calls (stubs/Server): the routing table. Each
// route is a method and a path pattern ("/groups/{id}/members", "/file{*path}") with its handler;
// the first route that fits a request answers it.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace StandIn.Server
{
	public sealed class RouteTable
	{
		sealed class Route
		{
			internal string Method;
			internal Regex Pattern;
			internal Func<Call, Reply> Handle;
			internal bool Open;
		}

		readonly List<Route> Routes = new List<Route>();

		/// <summary>
		/// Adds a route. The pattern is a plain path in which "{name}" stands for one segment and
		/// "{*name}" for the rest of the path (empty or starting with "/"). An open route answers
		/// without a session; every other one wants the cookie that /login gave.
		/// </summary>
		public void Add(string method, string pattern, Func<Call, Reply> handle, bool open = false)
		{
			string regex = Regex.Replace(pattern, "\\{(\\*?)(\\w+)\\}", m => m.Groups[1].Value == "*" ? "(?<" + m.Groups[2].Value + ">(/.*)?)" : "(?<" + m.Groups[2].Value + ">[^/]+)");
			Routes.Add(new Route { Method = method, Pattern = new Regex("^" + regex + "$"), Handle = handle, Open = open });
		}

		/// <summary>Answers one request; the store is locked while a handler runs.</summary>
		public Reply Dispatch(Call call, Store store)
		{
			foreach (Route route in Routes)
			{
				Match match = route.Method == call.Method ? route.Pattern.Match(call.Path) : Match.Empty;
				if (!match.Success)
				{
					continue;
				}
				call.Values = match;
				lock (store)
				{
					call.Account = store.SessionAccount(call.Cookie);
					if (!route.Open && call.Account == null)
					{
						return Reply.Error(401, "401 Unauthorized: no session");
					}
					try
					{
						return route.Handle(call);
					}
					catch (Exception e)
					{
						return Reply.Error(500, "500 Internal Server Error: " + e.Message);
					}
				}
			}
			return Reply.Error(404, "404 Not Found: " + call.Method + " " + call.Path);
		}
	}
}
