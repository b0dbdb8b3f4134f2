// Stand-in for the Unity engine's MeshFilter (stubs/UnityEngine): holds the mesh of its object.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}
}
