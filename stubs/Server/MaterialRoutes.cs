// Stand-in for the material web API that part 007 calls (stubs/Server): "https://www.mtextur.com"
// is pointed at this server through UNITY_HOSTS. It answers from Seed/materials.json (types,
// manufacturers, colours, materials), which it only reads, and serves the materials' textures from
// Seed/mtextur/ (blank placeholder images). The X-Api-Key header is taken, not checked. The lists
// page with ?per_page=&page= (no per_page: all) and tell their full count in the "Total" header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
	public static class MaterialRoutes
	{
		public static void Register(RouteTable routes, string seedDirectory)
		{
			JsonObject seed = JsonNode.Parse(File.ReadAllText(Path.Combine(seedDirectory, "materials.json"))).AsObject();
			List<JsonObject> types = Rows(seed, "types");
			List<JsonObject> manufacturers = Rows(seed, "manufacturers");
			List<JsonObject> colors = Rows(seed, "colors");
			List<JsonObject> materials = Rows(seed, "materials");
			string textures = Path.GetFullPath(Path.Combine(seedDirectory, "mtextur"));

			routes.Add("GET", "/api/v1/types/", call => Page(call, types), true);
			routes.Add("GET", "/api/v1/manufacturers/", call => Page(call, manufacturers), true);
			routes.Add("GET", "/api/v1/colors/", call => Page(call, colors), true);
			// Filters by manufacturer_id, type_id and color_id; each material with its parts.
			routes.Add("GET", "/api/v1/materials/", call =>
			{
				IEnumerable<JsonObject> found = materials;
				foreach (string filter in new[] { "manufacturer_id", "type_id", "color_id" })
				{
					if (call.Query.TryGetValue(filter, out string value) && long.TryParse(value, out long id))
					{
						found = found.Where(m => Store.Long(m[filter]) == id);
					}
				}
				return Page(call, found.Select(m => MaterialOut(m, types, manufacturers, colors)).ToList());
			}, true);
			routes.Add("GET", "/api/v1/materials/{id}", call =>
			{
				JsonObject material = materials.FirstOrDefault(m => Store.Long(m["id"]) == call.Id());
				return material == null ? Reply.Error(404, "404 Not Found: material " + call["id"]) : Reply.Json(MaterialOut(material, types, manufacturers, colors));
			}, true);
			routes.Add("GET", "/system{*path}", call =>
			{
				string file = Path.GetFullPath(Path.Combine(textures, "system" + call["path"]));
				if (!file.StartsWith(textures + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
				{
					return Reply.Error(404, "404 Not Found: /system" + call["path"]);
				}
				return new Reply { Body = File.ReadAllBytes(file), ContentType = "image/png" };
			}, true);
		}

		static List<JsonObject> Rows(JsonObject seed, string table)
		{
			return seed[table].AsArray().Select(row => row.AsObject()).ToList();
		}

		/// <summary>One page of the rows (page counts from 1) and the count of all in "Total".</summary>
		static Reply Page(Call call, List<JsonObject> rows)
		{
			IEnumerable<JsonObject> page = rows;
			if (call.Query.TryGetValue("per_page", out string perPageText) && int.TryParse(perPageText, out int perPage) && perPage > 0)
			{
				int number = call.Query.TryGetValue("page", out string pageText) && int.TryParse(pageText, out int p) && p > 0 ? p : 1;
				page = rows.Skip((number - 1) * perPage).Take(perPage);
			}
			Reply reply = Reply.Json(new JsonArray(page.Select(row => row.DeepClone()).ToArray()));
			reply.Headers["Total"] = rows.Count.ToString();
			return reply;
		}

		/// <summary>
		/// A material as the API gives it: its manufacturer, type and colour as objects, and the
		/// addresses of its textures (the main image in sizes small and medium, "image_med", and a
		/// bump map in sizes small and original where it has one).
		/// </summary>
		static JsonObject MaterialOut(JsonObject material, List<JsonObject> types, List<JsonObject> manufacturers, List<JsonObject> colors)
		{
			long id = Store.Long(material["id"]);
			string texture = Store.Text(material["texture"]);
			string stamp = "?" + Store.Text(material["updated_at"]);
			string image = "/system/materials/" + id + "/image/";
			JsonObject result = new JsonObject
			{
				["id"] = id,
				["name"] = material["name"]?.DeepClone(),
				["manufacturer"] = Part(manufacturers, material["manufacturer_id"]),
				["type"] = Part(types, material["type_id"]),
				["color"] = Part(colors, material["color_id"]),
				["pdf"] = new JsonObject { ["url"] = material["pdf"]?.DeepClone() },
				["image"] = new JsonObject { ["urls"] = new JsonObject { ["small"] = image + "small/" + texture + stamp, ["medium"] = image + "medium/" + texture + stamp } },
				["image_med"] = image + "medium/" + texture + stamp,
				["updated_at"] = material["updated_at"]?.DeepClone()
			};
			if (material["product_line"] != null)
			{
				result["product_line"] = material["product_line"].DeepClone();
			}
			if (material["bump"]?.GetValue<bool>() == true)
			{
				string bump = "/system/materials/" + id + "/image_map_bump/";
				string bumpTexture = Path.GetFileNameWithoutExtension(texture) + "_bump" + Path.GetExtension(texture);
				result["image_map_bump"] = new JsonObject { ["urls"] = new JsonObject { ["small"] = bump + "small/" + bumpTexture + stamp, ["original"] = bump + "original/" + bumpTexture + stamp } };
			}
			return result;
		}

		static JsonNode Part(List<JsonObject> rows, JsonNode id)
		{
			return rows.FirstOrDefault(row => Store.Long(row["id"]) == Store.Long(id))?.DeepClone();
		}
	}
}
