// Stand-in for the Unity engine's download handlers (stubs/UnityEngine): the response body is
// handed over whole when the request finishes; a script handler gets it in chunks of its
// preallocated buffer.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		public bool isDone { get; private set; }
		public string error { get; protected set; }

		public byte[] data
		{
			get { return GetData(); }
		}

		public string text
		{
			get { return GetText(); }
		}

		protected virtual byte[] GetData()
		{
			return null;
		}

		protected virtual string GetText()
		{
			byte[] bytes = GetData();
			return bytes == null ? null : Encoding.UTF8.GetString(bytes);
		}

		protected virtual bool ReceiveData(byte[] data, int dataLength)
		{
			return true;
		}

		protected virtual void ReceiveContentLengthHeader(ulong contentLength)
		{
		}

		protected virtual void CompleteContent()
		{
		}

		protected virtual float GetProgress()
		{
			return isDone ? 1f : 0f;
		}

		public virtual void Dispose()
		{
		}

		internal virtual int ChunkSize
		{
			get { return int.MaxValue; }
		}

		internal void Deliver(byte[] body)
		{
			ReceiveContentLengthHeader((ulong)body.Length);
			int chunk = Math.Max(1, ChunkSize);
			for (int offset = 0; offset < body.Length; offset += chunk)
			{
				int length = Math.Min(chunk, body.Length - offset);
				byte[] part = body;
				if (offset != 0 || length != body.Length)
				{
					part = new byte[length];
					Buffer.BlockCopy(body, offset, part, 0, length);
				}
				if (!ReceiveData(part, length))
				{
					break;
				}
			}
			CompleteContent();
			isDone = true;
		}
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
		readonly MemoryStream Buffer = new MemoryStream();

		protected override bool ReceiveData(byte[] data, int dataLength)
		{
			Buffer.Write(data, 0, dataLength);
			return true;
		}

		protected override byte[] GetData()
		{
			return Buffer.ToArray();
		}

		public static string GetContent(UnityWebRequest www)
		{
			return www.downloadHandler?.text;
		}
	}

	public sealed class DownloadHandlerFile : DownloadHandler
	{
		readonly string Path;
		readonly bool Append;
		FileStream Stream;

		/// <summary>
		/// This flag is stored but never read in this stub, so an aborted request keeps its partial
		/// file; in Unity a true value deletes the file on abort.
		/// </summary>
		public bool removeFileOnAbort { get; set; }

		public DownloadHandlerFile(string path) : this(path, false)
		{
		}

		public DownloadHandlerFile(string path, bool append)
		{
			Path = path;
			Append = append;
		}

		protected override bool ReceiveData(byte[] data, int dataLength)
		{
			if (Stream == null)
			{
				Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
				Stream = new FileStream(Path, Append ? FileMode.Append : FileMode.Create);
			}
			Stream.Write(data, 0, dataLength);
			return true;
		}

		protected override void CompleteContent()
		{
			if (Stream == null)
			{
				ReceiveData(new byte[0], 0);
			}
			Stream.Dispose();
			Stream = null;
		}

		public override void Dispose()
		{
			Stream?.Dispose();
		}
	}

	public abstract class DownloadHandlerScript : DownloadHandler
	{
		readonly int BufferLength;

		public DownloadHandlerScript()
		{
			BufferLength = int.MaxValue;
		}

		/// <summary>
		/// The buffer only sets the chunk size here, and its array is never written to; in Unity
		/// each chunk is handed to ReceiveData in that same preallocated array.
		/// </summary>
		public DownloadHandlerScript(byte[] preallocatedBuffer)
		{
			BufferLength = preallocatedBuffer == null || preallocatedBuffer.Length == 0 ? int.MaxValue : preallocatedBuffer.Length;
		}

		internal override int ChunkSize
		{
			get { return BufferLength; }
		}
	}

	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		readonly MemoryStream Buffer = new MemoryStream();
		Texture2D Texture;

		public DownloadHandlerTexture()
		{
		}

		/// <summary>
		/// readable is ignored in this stub, unlike Unity, where false makes the texture's pixels
		/// unreadable from script.
		/// </summary>
		public DownloadHandlerTexture(bool readable)
		{
		}

		protected override bool ReceiveData(byte[] data, int dataLength)
		{
			Buffer.Write(data, 0, dataLength);
			return true;
		}

		protected override byte[] GetData()
		{
			return Buffer.ToArray();
		}

		public Texture2D texture
		{
			get
			{
				if (Texture == null)
				{
					Texture = new Texture2D(2, 2);
					Texture.LoadImage(GetData());
				}
				return Texture;
			}
		}

		public static Texture2D GetContent(UnityWebRequest www)
		{
			return (www.downloadHandler as DownloadHandlerTexture)?.texture;
		}
	}
}
