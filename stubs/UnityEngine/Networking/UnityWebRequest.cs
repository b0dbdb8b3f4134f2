// Stand-in for the Unity engine's UnityWebRequest (stubs/UnityEngine): real HTTP through
// System.Net.Http. The setting UNITY_HOSTS ("from=to;from=to", each the start of a URL) rewrites
// an address before it is sent, so a fixed server address of the code can point at this machine.
// The body reaches the download handler on the main thread, when isDone is first seen true.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbHEAD = "HEAD";
		public const string kHttpVerbPOST = "POST";
		public const string kHttpVerbPUT = "PUT";
		public const string kHttpVerbCREATE = "CREATE";
		public const string kHttpVerbDELETE = "DELETE";

		public enum Result
		{
			InProgress,
			Success,
			ConnectionError,
			ProtocolError,
			DataProcessingError
		}

		static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };

		readonly Dictionary<string, string> RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		Dictionary<string, string> ResponseHeaders;
		Task<HttpResponseMessage> Pending;
		byte[] ResponseBody;
		Exception Failure;
		CancellationTokenSource Cancel;
		UnityWebRequestAsyncOperation Operation;
		bool Completed;

		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		/// <summary>
		/// The handler is never consulted in this stub, so certificates go through the default
		/// HttpClient validation instead of ValidateCertificate as in Unity.
		/// </summary>
		public CertificateHandler certificateHandler { get; set; }
		public bool disposeDownloadHandlerOnDispose { get; set; } = true;
		public bool disposeUploadHandlerOnDispose { get; set; } = true;
		public bool disposeCertificateHandlerOnDispose { get; set; } = true;
		public int timeout { get; set; }
		/// <summary>
		/// The limit is never read in this stub, where the shared HttpClient follows redirects by
		/// its own default; Unity stops after this many redirects.
		/// </summary>
		public int redirectLimit { get; set; } = 32;
		public bool chunkedTransfer { get; set; }
		/// <summary>
		/// Never read in this stub, so no Expect: 100-continue handling follows from it as it does
		/// in Unity.
		/// </summary>
		public bool useHttpContinue { get; set; } = true;
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public Result result { get; private set; } = Result.InProgress;
		public ulong uploadedBytes { get; private set; }
		public ulong downloadedBytes { get; private set; }
		public float uploadProgress { get; private set; }

		public UnityWebRequest()
		{
		}

		public UnityWebRequest(string url) : this(url, kHttpVerbGET)
		{
		}

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
		{
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public UnityWebRequest(Uri uri) : this(uri.AbsoluteUri)
		{
		}

		public Uri uri
		{
			get { return new Uri(url); }
			set { url = value.AbsoluteUri; }
		}

		//  FACTORIES

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
		}

		public static UnityWebRequest Head(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbHEAD);
		}

		public static UnityWebRequest Delete(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbDELETE);
		}

		public static UnityWebRequest Put(string uri, string bodyData)
		{
			return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
		}

		public static UnityWebRequest Put(string uri, byte[] bodyData)
		{
			return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UploadHandlerRaw upload = new UploadHandlerRaw(null) { Form = formData };
			return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
		}

		public static UnityWebRequest Post(string uri, string postData)
		{
			return Post(uri, postData, "application/x-www-form-urlencoded");
		}

		public static UnityWebRequest Post(string uri, string postData, string contentType)
		{
			UploadHandlerRaw upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType };
			return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
		}

		public static UnityWebRequest PostWwwForm(string uri, string form)
		{
			return Post(uri, form);
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s ?? "");
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s ?? "");
		}

		//  HEADERS

		public void SetRequestHeader(string name, string value)
		{
			RequestHeaders[name] = value;
		}

		public string GetRequestHeader(string name)
		{
			return RequestHeaders.TryGetValue(name, out string value) ? value : null;
		}

		public string GetResponseHeader(string name)
		{
			Complete();
			return ResponseHeaders != null && ResponseHeaders.TryGetValue(name, out string value) ? value : null;
		}

		public Dictionary<string, string> GetResponseHeaders()
		{
			Complete();
			return ResponseHeaders;
		}

		//  STATE

		public bool isDone
		{
			get
			{
				Complete();
				return Completed;
			}
		}

		public bool isNetworkError
		{
			get { return result == Result.ConnectionError; }
		}

		public bool isHttpError
		{
			get { return result == Result.ProtocolError; }
		}

		public bool isModifiable
		{
			get { return Pending == null; }
		}

		public float downloadProgress
		{
			// Only -1, 0 or 1 in this stub, unlike Unity, which reports a partial fraction while
			// the body arrives when its length is known.
			get { return Completed ? 1f : (Pending == null ? -1f : 0f); }
		}

		/// <summary>The address after the UNITY_HOSTS rewrite.</summary>
		public static string Rewrite(string address)
		{
			string hosts = Environment.GetEnvironmentVariable("UNITY_HOSTS");
			if (string.IsNullOrEmpty(hosts) || address == null)
			{
				return address;
			}
			foreach (string pair in hosts.Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				int split = pair.IndexOf('=');
				if (split <= 0)
				{
					continue;
				}
				string from = pair.Substring(0, split).Trim();
				if (address.StartsWith(from, StringComparison.OrdinalIgnoreCase))
				{
					return pair.Substring(split + 1).Trim() + address.Substring(from.Length);
				}
			}
			return address;
		}

		//  SENDING

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (Operation != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
			}
			Operation = new UnityWebRequestAsyncOperation(this);
			HttpRequestMessage message;
			try
			{
				message = new HttpRequestMessage(new HttpMethod(method), Rewrite(url));
			}
			catch (Exception e)
			{
				Failure = e;
				Pending = Task.FromException<HttpResponseMessage>(e);
				return Operation;
			}
			HttpContent content = uploadHandler?.CreateContent();
			if (content != null)
			{
				uploadedBytes = (ulong)(content.Headers.ContentLength ?? 0);
				message.Content = content;
			}
			foreach (KeyValuePair<string, string> header in RequestHeaders)
			{
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
				{
					message.Content.Headers.Remove(header.Key);
					message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			Cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
			Pending = Send(message, Cancel.Token);
			return Operation;
		}

		async Task<HttpResponseMessage> Send(HttpRequestMessage message, CancellationToken token)
		{
			try
			{
				HttpResponseMessage response = await Client.SendAsync(message, token).ConfigureAwait(false);
				ResponseBody = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
				return response;
			}
			catch (Exception e)
			{
				Failure = e;
				return null;
			}
		}

		/// <summary>Hands the finished response to this request and its download handler (main thread).</summary>
		void Complete()
		{
			if (Completed || Pending == null || !Pending.IsCompleted)
			{
				return;
			}
			Completed = true;
			uploadProgress = 1f;
			HttpResponseMessage response = Pending.IsCompletedSuccessfully ? Pending.Result : null;
			if (response == null)
			{
				responseCode = 0;
				result = Result.ConnectionError;
				error = Cancel != null && Cancel.IsCancellationRequested ? (timeout > 0 ? "Request timeout" : "Request aborted") : "Cannot connect to destination host";
				if (Failure != null && Debug.isDebugBuild && Environment.GetEnvironmentVariable("UNITY_WEB_DEBUG") == "1")
				{
					Debug.LogWarning("UnityWebRequest " + url + ": " + Failure.Message);
				}
			}
			else
			{
				responseCode = (long)response.StatusCode;
				ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers.Concat(response.Content.Headers))
				{
					ResponseHeaders[header.Key] = string.Join(", ", header.Value);
				}
				downloadedBytes = (ulong)(ResponseBody?.Length ?? 0);
				downloadHandler?.Deliver(ResponseBody ?? new byte[0]);
				if (responseCode >= 400)
				{
					result = Result.ProtocolError;
					error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
				}
				else
				{
					result = Result.Success;
					error = null;
				}
			}
			Operation.Finish();
		}

		public void Abort()
		{
			Cancel?.Cancel();
		}

		public void Dispose()
		{
			if (disposeDownloadHandlerOnDispose)
			{
				downloadHandler?.Dispose();
			}
			if (disposeUploadHandlerOnDispose)
			{
				uploadHandler?.Dispose();
			}
			// The certificate handler is never disposed here, whatever
			// disposeCertificateHandlerOnDispose says, unlike Unity, which disposes it when that
			// flag is true.
			Cancel?.Dispose();
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; }

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
		}

		public override bool isDone
		{
			get { return webRequest.isDone; }
		}

		internal void Finish()
		{
			progress = 1f;
			RaiseCompleted();
		}
	}

	public class CertificateHandler : IDisposable
	{
		protected virtual bool ValidateCertificate(byte[] certificateData)
		{
			return true;
		}

		public void Dispose()
		{
		}
	}
}
