// Stand-in for the backend that the Prirevo client calls (stubs/Server): the answer to one request.
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
	public sealed class Reply
	{
		public int Status = 200;
		public byte[] Body = new byte[0];
		public string ContentType = "application/json";
		public Dictionary<string, string> Headers = new Dictionary<string, string>();

		public static Reply Json(JsonNode node, int status = 200)
		{
			return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(node == null ? "null" : node.ToJsonString()) };
		}

		public static Reply Ok(string message = "OK")
		{
			return Json(new JsonObject { ["success"] = true, ["message"] = message });
		}

		/// <summary>{"success": false, "message"} under an error status (or 200 where the client reads "success").</summary>
		public static Reply Error(int status, string message)
		{
			return Json(new JsonObject { ["success"] = false, ["message"] = message }, status);
		}

		public static Reply Bytes(byte[] data)
		{
			return new Reply { Body = data, ContentType = "application/octet-stream" };
		}
	}
}
