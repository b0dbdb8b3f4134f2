// Stand-in for the backend that the Prirevo client calls (stubs/Server): the file tree behind
// /directory and /file. A missing path is a 404 whose body names it ("404 Not Found: /Upload/...").
using System.IO;
using System.IO.Compression;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
	public static class FileRoutes
	{
		public static void Register(RouteTable routes, Store store)
		{
			// The app's version index (Resources/App) is read before anyone logs in.
			routes.Add("GET", "/file/Resources/App{*path}", call =>
			{
				string path = Store.NormalizePath("/Resources/App" + call["path"]);
				return store.Files.TryGetValue(path, out byte[] data) ? Reply.Bytes(data) : Missing(path);
			}, true);
			// ?recursive=true|false -> [{name, type "f"|"d", size | children}]
			routes.Add("GET", "/directory{*path}", call =>
			{
				string path = Store.NormalizePath(call["path"]);
				if (path != "/" && !store.FilesUnder(path).GetEnumerator().MoveNext())
				{
					return Missing(path);
				}
				return Reply.Json(store.List(path, call.Query.TryGetValue("recursive", out string recursive) && recursive == "true"));
			});
			routes.Add("GET", "/file{*path}", call =>
			{
				string path = Store.NormalizePath(call["path"]);
				return store.Files.TryGetValue(path, out byte[] data) ? Reply.Bytes(data) : Missing(path);
			});
			// Multipart field "file"; with ?unzip=true the file is a zip that becomes the folder.
			routes.Add("POST", "/file{*path}", call =>
			{
				string path = Store.NormalizePath(call["path"]);
				if (call.File == null)
				{
					return Reply.Error(400, "400 Bad Request: no field \"file\"");
				}
				if (call.Query.TryGetValue("unzip", out string unzip) && unzip == "true")
				{
					using ZipArchive zip = new ZipArchive(new MemoryStream(call.File), ZipArchiveMode.Read);
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.Name != "")
						{
							using MemoryStream content = new MemoryStream();
							entry.Open().CopyTo(content);
							store.Files[Store.NormalizePath(path + "/" + entry.FullName.Replace('\\', '/'))] = content.ToArray();
						}
					}
				}
				else
				{
					store.Files[path] = call.File;
				}
				return Reply.Json(new JsonObject { ["success"] = true, ["message"] = "File uploaded", ["path"] = path });
			});
			routes.Add("DELETE", "/file{*path}", call =>
			{
				string path = Store.NormalizePath(call["path"]);
				return store.DeleteFiles(path) ? Reply.Ok("Deleted " + path) : Missing(path);
			});
		}

		static Reply Missing(string path)
		{
			return Reply.Error(404, "404 Not Found: " + path);
		}
	}
}
