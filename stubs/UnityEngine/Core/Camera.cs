// Stand-in for the Unity engine's Camera (stubs/UnityEngine): a component with the camera's
// settings; it renders nothing. Its pixel size is the screen's.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float fieldOfView { get; set; } = 60f;

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}
	}
}
