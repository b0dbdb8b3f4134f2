// Stand-in for the Unity engine's Mesh (stubs/UnityEngine): no rendering. A mesh keeps its
// vertices, normals, uvs and triangles and works out its bounds and normals.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] Vertices = new Vector3[0];
		Vector3[] Normals = new Vector3[0];
		Vector2[] Uvs = new Vector2[0];
		int[] Triangles = new int[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])Vertices.Clone(); }
			set { Vertices = (Vector3[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])Normals.Clone(); }
			set { Normals = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])Uvs.Clone(); }
			set { Uvs = (Vector2[])value.Clone(); }
		}

		public Vector2[] uv4 { get; set; } = new Vector2[0];

		public int[] triangles
		{
			get { return (int[])Triangles.Clone(); }
			set { Triangles = (int[])value.Clone(); }
		}

		public int vertexCount
		{
			get { return Vertices.Length; }
		}

		public Bounds bounds { get; set; }

		public void SetVertices(List<Vector3> values)
		{
			vertices = values.ToArray();
		}

		public void SetNormals(List<Vector3> values)
		{
			normals = values.ToArray();
		}

		public void SetUVs(int channel, List<Vector2> values)
		{
			// The channel is ignored and uv is always filled; Unity fills the channel given (3 is
			// uv4).
			uv = values.ToArray();
		}

		public void SetTriangles(List<int> values, int submesh)
		{
			// The submesh is ignored; Unity sets the triangles of that submesh.
			triangles = values.ToArray();
		}

		public void Clear()
		{
			Vertices = new Vector3[0];
			Normals = new Vector3[0];
			Uvs = new Vector2[0];
			Triangles = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (Vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds result = new Bounds(Vertices[0], Vector3.zero);
			foreach (Vector3 v in Vertices)
			{
				result.Encapsulate(v);
			}
			bounds = result;
		}

		public void RecalculateNormals()
		{
			Vector3[] result = new Vector3[Vertices.Length];
			for (int i = 0; i + 2 < Triangles.Length; i += 3)
			{
				Vector3 a = Vertices[Triangles[i]];
				Vector3 b = Vertices[Triangles[i + 1]];
				Vector3 c = Vertices[Triangles[i + 2]];
				Vector3 n = Vector3.Cross(b - a, c - a);
				result[Triangles[i]] += n;
				result[Triangles[i + 1]] += n;
				result[Triangles[i + 2]] += n;
			}
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = result[i].normalized;
			}
			Normals = result;
		}

		/// <summary>
		/// Does nothing; Unity uploads the mesh, and with true its data stops being readable.
		/// </summary>
		public void UploadMeshData(bool markNoLongerReadable)
		{
		}

		/// <summary>The mesh is one submesh.</summary>
		public int subMeshCount
		{
			get { return 1; }
		}

		public int[] GetTriangles(int submesh)
		{
			return submesh == 0 ? triangles : new int[0];
		}
	}
}
