// Stand-in for the Unity engine's MeshRenderer (stubs/UnityEngine): draws nothing.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
