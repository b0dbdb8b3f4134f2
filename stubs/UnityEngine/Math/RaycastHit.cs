// Stand-in for the Unity engine's RaycastHit (stubs/UnityEngine): real math, no rendering.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector3 barycentricCoordinate { get; set; }
		public int triangleIndex { get; set; }
		public Vector2 textureCoord { get; set; }
		public Vector2 textureCoord2 { get; set; }
		public Transform transform { get; set; }
		public Collider collider { get; set; }
	}
}
