// Stand-in for the Unity engine's upload handlers (stubs/UnityEngine): the request body, raw
// bytes or a multipart form.
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine.Networking
{
	public class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }
		public string contentType { get; set; }

		/// <summary>
		/// Always 1 in this stub, even before sending, unlike Unity, which reports the proportion
		/// of the body uploaded so far.
		/// </summary>
		public float progress
		{
			get { return 1f; }
		}

		internal virtual HttpContent CreateContent()
		{
			if (data == null)
			{
				return null;
			}
			ByteArrayContent content = new ByteArrayContent(data);
			content.Headers.ContentType = MediaTypeHeaderValue.Parse(string.IsNullOrEmpty(contentType) ? "application/octet-stream" : contentType);
			return content;
		}

		public virtual void Dispose()
		{
		}
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		internal WWWForm Form;

		public UploadHandlerRaw(byte[] data)
		{
			this.data = data;
		}

		internal override HttpContent CreateContent()
		{
			if (Form == null)
			{
				return base.CreateContent();
			}
			MultipartFormDataContent multipart = new MultipartFormDataContent("----StandInFormBoundary" + Guid.NewGuid().ToString("N"));
			foreach (WWWForm.Part part in Form.Parts)
			{
				ByteArrayContent field = new ByteArrayContent(part.Data ?? new byte[0]);
				if (part.FileName != null)
				{
					field.Headers.ContentType = MediaTypeHeaderValue.Parse(part.MimeType);
					multipart.Add(field, part.Name, part.FileName);
				}
				else
				{
					multipart.Add(field, part.Name);
				}
			}
			byte[] body = multipart.ReadAsByteArrayAsync().Result;
			data = body;
			ByteArrayContent content = new ByteArrayContent(body);
			content.Headers.ContentType = multipart.Headers.ContentType;
			return content;
		}
	}
}
