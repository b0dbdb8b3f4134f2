// Stand-in for the backend that the Prirevo client calls (stubs/Server): a small HTTP server on
// loopback that answers every endpoint the client builds from what it holds in memory (Store).
// The host and the tests start it in-process; the client's fixed addresses are pointed at its
// base URL through the Unity stand-in's UNITY_HOSTS setting.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace StandIn.Server
{
	public sealed class StandInServer : IDisposable
	{
		public readonly Store Store;
		public readonly RouteTable Routes = new RouteTable();
		WebApplication App;

		/// <summary>"http://127.0.0.1:PORT" while running, else null.</summary>
		public string BaseUrl { get; private set; }

		/// <summary>The seed folder beside the assembly (Seed/), or the one given.</summary>
		public StandInServer(string seedDirectory = null)
		{
			Store = new Store(seedDirectory ?? Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "Seed"));
			AccountRoutes.Register(Routes, Store);
			ProjectRoutes.Register(Routes, Store);
			GroupRoutes.Register(Routes, Store);
			FileRoutes.Register(Routes, Store);
			RequestRoutes.Register(Routes, Store);
			MaterialRoutes.Register(Routes, seedDirectory ?? Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "Seed"));
		}

		/// <summary>Starts listening on 127.0.0.1 (port 0: a free one) and returns the base URL.</summary>
		public string Start(int port = 0)
		{
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls("http://127.0.0.1:" + port);
			builder.WebHost.UseShutdownTimeout(TimeSpan.FromSeconds(1));
			App = builder.Build();
			App.Run(new RequestDelegate(Handle));
			App.StartAsync().GetAwaiter().GetResult();
			BaseUrl = App.Urls.First().TrimEnd('/');
			return BaseUrl;
		}

		public void Stop()
		{
			App?.StopAsync().GetAwaiter().GetResult();
			(App as IDisposable)?.Dispose();
			App = null;
			BaseUrl = null;
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>Back to the seed: drops what was posted and every session.</summary>
		public void Reset()
		{
			lock (Store)
			{
				Store.Reset();
			}
		}

		async Task Handle(HttpContext context)
		{
			HttpRequest request = context.Request;
			Call call = new Call { Method = request.Method, Path = request.Path.Value ?? "/", Cookie = request.Cookies[Store.SessionCookie] };
			foreach (var pair in request.Query)
			{
				call.Query[pair.Key] = pair.Value.ToString();
			}
			if (request.ContentType != null && request.ContentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				IFormCollection form = await request.ReadFormAsync();
				foreach (var field in form)
				{
					call.Form[field.Key] = field.Value.ToString();
				}
				IFormFile file = form.Files.GetFile("file");
				if (file != null)
				{
					using MemoryStream content = new MemoryStream();
					await file.CopyToAsync(content);
					call.File = content.ToArray();
				}
			}
			else
			{
				using MemoryStream content = new MemoryStream();
				await request.Body.CopyToAsync(content);
				call.Body = content.ToArray();
			}
			Reply reply = Routes.Dispatch(call, Store);
			context.Response.StatusCode = reply.Status;
			context.Response.ContentType = reply.ContentType;
			foreach (var header in reply.Headers)
			{
				context.Response.Headers.Append(header.Key, header.Value);
			}
			await context.Response.Body.WriteAsync(reply.Body);
		}
	}
}
