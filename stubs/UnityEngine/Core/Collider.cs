// Stand-in for the Unity engine's Collider (stubs/UnityEngine): no physics.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get; set; }
	}
}
