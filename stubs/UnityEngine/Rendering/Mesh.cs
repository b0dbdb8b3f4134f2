// Stand-in for the Unity engine's Mesh (stubs/UnityEngine): keeps its vertex data in memory;
// RecalculateBounds computes the real bounds; nothing is uploaded to a graphics card.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] Vertices = new Vector3[0];

		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv4 { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }

		public Vector3[] vertices
		{
			get { return (Vector3[])Vertices.Clone(); }
			set { Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public void RecalculateBounds()
		{
			if (Vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = Vertices[0];
			Vector3 max = Vertices[0];
			foreach (Vector3 v in Vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			Bounds b = new Bounds();
			b.SetMinMax(min, max);
			bounds = b;
		}

		public void UploadMeshData(bool markNoLongerReadable)
		{
		}
	}
}
