// Stand-in for the Unity engine's SkinnedMeshRenderer (stubs/UnityEngine): a renderer with its
// materials; no skinning.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}
}
