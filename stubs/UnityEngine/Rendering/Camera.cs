// Stand-in for the Unity engine's Camera (stubs/UnityEngine): no rendering; a camera is a
// component with the view settings the code reads and writes. Its pixel size is the screen's.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		/// <summary>The ray from the camera through a screen point (pixels), by the perspective of its field of view.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (position.x / pixelWidth * 2f - 1f) * tan * aspect;
			float y = (position.y / pixelHeight * 2f - 1f) * tan;
			Vector3 direction = transform.rotation * new Vector3(x, y, 1f);
			return new Ray(transform.position, direction.normalized);
		}

		/// <summary>The screen point (pixels) of a world position; z is its distance in front of the camera
		/// (negative behind it).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float aspect = pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (local.z == 0f)
			{
				return new Vector3(pixelWidth / 2f, pixelHeight / 2f, 0f);
			}
			float x = (local.x / local.z / (tan * aspect) + 1f) * 0.5f * pixelWidth;
			float y = (local.y / local.z / tan + 1f) * 0.5f * pixelHeight;
			return new Vector3(x, y, local.z);
		}
	}
}
