// Stand-in for the backend that the Prirevo client calls (stubs/Server): one request as a handler
// sees it.
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace StandIn.Server
{
	public sealed class Call
	{
		public string Method;
		public string Path;
		public string Cookie;
		public Dictionary<string, string> Query = new Dictionary<string, string>();
		public byte[] Body = new byte[0];
		/// <summary>The multipart field "file", when the request is a form.</summary>
		public byte[] File;
		/// <summary>The other fields of a form.</summary>
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public Match Values;
		/// <summary>The account of the session cookie, or null.</summary>
		public JsonObject Account;

		JsonNode Parsed;

		/// <summary>A value of the route pattern, e.g. "id" of "/groups/{id}".</summary>
		public string this[string name]
		{
			get { return Values.Groups[name].Value; }
		}

		public long Id(string name = "id")
		{
			return long.TryParse(this[name], out long id) ? id : -1;
		}

		/// <summary>The body as JSON; an empty or unreadable body reads as an empty object.</summary>
		public JsonNode Json
		{
			get
			{
				if (Parsed == null)
				{
					try
					{
						Parsed = JsonNode.Parse(Encoding.UTF8.GetString(Body));
					}
					catch (System.Text.Json.JsonException)
					{
					}
					Parsed ??= new JsonObject();
				}
				return Parsed;
			}
		}
	}
}
