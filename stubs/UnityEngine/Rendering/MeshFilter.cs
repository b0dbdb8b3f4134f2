// Stand-in for the Unity engine's MeshFilter (stubs/UnityEngine): holds the mesh of its object;
// `mesh` makes one on first use.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		Mesh Current;

		public Mesh sharedMesh
		{
			get { return Current; }
			set { Current = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (Current == null)
				{
					Current = new Mesh();
				}
				return Current;
			}
			set { Current = value; }
		}
	}
}
