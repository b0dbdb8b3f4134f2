// Stand-in for the Unity engine's Touch (stubs/UnityEngine/Input): one finger on the screen, as values.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}
}
