// Stand-in for the Unity engine's WWWForm (stubs/UnityEngine): fields and files for a multipart
// form that UnityWebRequest.Post sends.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each added field or file as a part, in order; text fields are stored as UTF-8 bytes.
	/// </summary>
	public class WWWForm
	{
		internal sealed class Part
		{
			internal string Name;
			internal byte[] Data;
			internal string FileName;
			internal string MimeType;
		}

		internal readonly List<Part> Parts = new List<Part>();

		public void AddField(string fieldName, string value)
		{
			Parts.Add(new Part { Name = fieldName, Data = Encoding.UTF8.GetBytes(value ?? "") });
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			Parts.Add(new Part { Name = fieldName, Data = contents, FileName = fileName ?? "file.dat", MimeType = mimeType ?? "application/octet-stream" });
		}
	}
}
