// Stand-in for the backend that the Prirevo client calls (stubs/Server): what the server holds, in
// memory. It starts from the seed folder (Seed/seed.json for the records, Seed/files for the file
// tree) and keeps what is posted; the seed folder itself is never written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
	public sealed class Store
	{
		public const string SessionCookie = "SESSION";

		readonly string SeedDirectory;
		readonly Dictionary<string, List<JsonObject>> Tables = new Dictionary<string, List<JsonObject>>();

		/// <summary>The file tree: server path ("/Projects/1/AR/Live/ProjectThumb.jpg") to content.</summary>
		public readonly SortedDictionary<string, byte[]> Files = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
		/// <summary>Session token to account id.</summary>
		public readonly Dictionary<string, long> Sessions = new Dictionary<string, long>();

		public Store(string seedDirectory)
		{
			SeedDirectory = seedDirectory;
			Reset();
		}

		/// <summary>Forgets everything posted and every session, and reads the seed again.</summary>
		public void Reset()
		{
			Tables.Clear();
			Files.Clear();
			Sessions.Clear();
			JsonObject seed = JsonNode.Parse(File.ReadAllText(Path.Combine(SeedDirectory, "seed.json"))).AsObject();
			foreach (KeyValuePair<string, JsonNode> table in seed)
			{
				Tables[table.Key] = table.Value.AsArray().Select(row => row.AsObject()).ToList();
			}
			string files = Path.Combine(SeedDirectory, "files");
			foreach (string file in Directory.Exists(files) ? Directory.GetFiles(files, "*", SearchOption.AllDirectories) : new string[0])
			{
				Files["/" + Path.GetRelativePath(files, file).Replace('\\', '/')] = File.ReadAllBytes(file);
			}
		}

		//  RECORDS

		public List<JsonObject> Table(string name)
		{
			if (!Tables.TryGetValue(name, out List<JsonObject> rows))
			{
				Tables[name] = rows = new List<JsonObject>();
			}
			return rows;
		}

		public JsonObject Find(string table, long id)
		{
			return id < 0 ? null : Table(table).FirstOrDefault(row => Long(row["id"]) == id);
		}

		/// <summary>Adds a record under the next free id, or under its own id where that is free.</summary>
		public JsonObject Add(string table, JsonObject row)
		{
			long id = Long(row["id"]);
			if (id < 0 || Find(table, id) != null)
			{
				id = Table(table).Select(r => Long(r["id"])).DefaultIfEmpty(0).Max() + 1;
			}
			row["id"] = id;
			Table(table).Add(row);
			return row;
		}

		public bool Remove(string table, long id)
		{
			return Table(table).RemoveAll(row => Long(row["id"]) == id) > 0;
		}

		public JsonObject SessionAccount(string token)
		{
			return token != null && Sessions.TryGetValue(token, out long id) ? Find("accounts", id) : null;
		}

		/// <summary>A number or a numeric string as a long; anything else is -1.</summary>
		public static long Long(JsonNode node)
		{
			if (node is JsonValue value)
			{
				if (value.TryGetValue(out long number))
				{
					return number;
				}
				if (value.TryGetValue(out double real))
				{
					return (long)real;
				}
				if (value.TryGetValue(out string text) && long.TryParse(text, out number))
				{
					return number;
				}
			}
			return -1;
		}

		public static string Text(JsonNode node)
		{
			return node is JsonValue value && value.TryGetValue(out string text) ? text : node?.ToJsonString() ?? "";
		}

		public static bool HasId(JsonNode list, long id)
		{
			return list is JsonArray array && array.Any(item => Long(item) == id);
		}

		public static void SetId(JsonObject row, string list, long id, bool present)
		{
			JsonArray array = row[list] as JsonArray;
			if (array == null)
			{
				row[list] = array = new JsonArray();
			}
			foreach (JsonNode item in array.Where(item => Long(item) == id).ToList())
			{
				array.Remove(item);
			}
			if (present)
			{
				array.Add(id);
			}
		}

		/// <summary>Copies the keys of a posted object onto a record, all but the ones named.</summary>
		public static void Merge(JsonObject row, JsonNode posted, params string[] kept)
		{
			if (posted is JsonObject values)
			{
				foreach (KeyValuePair<string, JsonNode> pair in values.ToList())
				{
					if (!kept.Contains(pair.Key))
					{
						row[pair.Key] = pair.Value?.DeepClone();
					}
				}
			}
		}

		//  THE SHAPES THE CLIENT READS

		/// <summary>An account as the client reads it: no password; with the groups it is in.</summary>
		public JsonObject AccountOut(JsonObject account, bool withGroups = true)
		{
			if (account == null)
			{
				return null;
			}
			JsonObject result = (JsonObject)account.DeepClone();
			result.Remove("password");
			if (withGroups)
			{
				long id = Long(account["id"]);
				result["groups"] = new JsonArray(Table("groups").Where(g => Long(g["leaderId"]) == id || HasId(g["memberIds"], id)).Select(g => (JsonNode)GroupOut(g, false)).ToArray());
			}
			return result;
		}

		/// <summary>A group with its leader; in full also with its projects.</summary>
		public JsonObject GroupOut(JsonObject group, bool full = true)
		{
			if (group == null)
			{
				return null;
			}
			JsonObject result = new JsonObject();
			foreach (string key in new[] { "id", "name", "description", "isPublic" })
			{
				result[key] = group[key]?.DeepClone();
			}
			result["leader"] = AccountOut(Find("accounts", Long(group["leaderId"])), false);
			if (full)
			{
				result["projects"] = new JsonArray(Projects(group).Select(p => (JsonNode)ProjectOut(p, false)).ToArray());
			}
			return result;
		}

		public IEnumerable<JsonObject> Projects(JsonObject group)
		{
			return Table("projects").Where(p => HasId(group["projectIds"], Long(p["id"])));
		}

		/// <summary>A project with its owner and the groups it is shared with.</summary>
		public JsonObject ProjectOut(JsonObject project, bool withGroups = true)
		{
			if (project == null)
			{
				return null;
			}
			JsonObject result = (JsonObject)project.DeepClone();
			result.Remove("ownerId");
			result.Remove("autoRelease");
			result["owner"] = AccountOut(Find("accounts", Long(project["ownerId"])), false);
			if (withGroups)
			{
				long id = Long(project["id"]);
				result["groups"] = new JsonArray(Table("groups").Where(g => HasId(g["projectIds"], id)).Select(g => (JsonNode)GroupOut(g, false)).ToArray());
			}
			return result;
		}

		/// <summary>A share, approval or join request: {id, status, project, group, account}.</summary>
		public JsonObject RequestOut(JsonObject request)
		{
			JsonObject result = new JsonObject { ["id"] = Long(request["id"]), ["status"] = request["status"]?.DeepClone() };
			if (request["projectId"] != null)
			{
				result["project"] = ProjectOut(Find("projects", Long(request["projectId"])), false);
			}
			if (request["accountId"] != null)
			{
				result["account"] = AccountOut(Find("accounts", Long(request["accountId"])), false);
			}
			result["group"] = GroupOut(Find("groups", Long(request["groupId"])), false);
			return result;
		}

		/// <summary>
		/// The requests of a table for "leader/{id}" (the open ones of the groups it leads, which
		/// the leader is to answer; the public group's are answered by the admins through its
		/// group's list), "group/{id}" (its open ones), "project/{id}" or "account/{id}".
		/// </summary>
		public JsonArray Requests(string table, string owner, long id)
		{
			bool Open(JsonObject request)
			{
				return Text(request["status"]) == "PENDING";
			}
			bool Leads(JsonObject request)
			{
				JsonObject group = Find("groups", Long(request["groupId"]));
				return Long(group?["leaderId"]) == id && Text(group?["isPublic"]) != "true";
			}
			IEnumerable<JsonObject> rows = Table(table).Where(r => owner switch
			{
				"leader" => Open(r) && Leads(r),
				"group" => Open(r) && Long(r["groupId"]) == id,
				"project" => Long(r["projectId"]) == id,
				"account" => Long(r["accountId"]) == id,
				_ => false
			});
			return new JsonArray(rows.Select(r => (JsonNode)RequestOut(r)).ToArray());
		}

		//  FILES

		public static string NormalizePath(string path)
		{
			return "/" + (path ?? "").Trim('/');
		}

		/// <summary>The files below a folder ("/" for all).</summary>
		public IEnumerable<string> FilesUnder(string folder)
		{
			string prefix = folder == "/" ? "/" : folder + "/";
			return Files.Keys.Where(key => key.StartsWith(prefix, StringComparison.Ordinal)).ToList();
		}

		/// <summary>A folder's entries as [{name, type "f"|"d", size | children}], sorted by name.</summary>
		public JsonArray List(string folder, bool recursive)
		{
			string prefix = folder == "/" ? "/" : folder + "/";
			SortedDictionary<string, bool> entries = new SortedDictionary<string, bool>(StringComparer.Ordinal);
			foreach (string key in FilesUnder(folder))
			{
				string rest = key.Substring(prefix.Length);
				int slash = rest.IndexOf('/');
				entries[slash < 0 ? rest : rest.Substring(0, slash)] = slash >= 0;
			}
			JsonArray result = new JsonArray();
			foreach (KeyValuePair<string, bool> entry in entries)
			{
				JsonObject node = new JsonObject { ["name"] = entry.Key, ["type"] = entry.Value ? "d" : "f" };
				if (!entry.Value)
				{
					node["size"] = Files[prefix + entry.Key].Length;
				}
				else if (recursive)
				{
					node["children"] = List(prefix + entry.Key, true);
				}
				result.Add(node);
			}
			return result;
		}

		/// <summary>Deletes a file or a folder with everything in it; false when there was nothing.</summary>
		public bool DeleteFiles(string path)
		{
			List<string> doomed = FilesUnder(path).ToList();
			if (Files.ContainsKey(path))
			{
				doomed.Add(path);
			}
			doomed.ForEach(key => Files.Remove(key));
			return doomed.Count > 0;
		}
	}
}
