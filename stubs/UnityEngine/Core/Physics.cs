// Stand-in for the Unity engine's Physics (stubs/UnityEngine): a ray is tested against the bounds
// of the enabled colliders of active objects on the masked layers; the nearest hit is returned.
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float nearest = maxDistance;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
				{
					continue;
				}
				if (collider.bounds.IntersectRay(ray, out float distance) && distance <= nearest)
				{
					nearest = distance;
					found = true;
					Vector3 point = ray.GetPoint(distance);
					hitInfo = new RaycastHit { point = point, distance = distance, normal = -ray.direction, collider = collider, transform = collider.transform };
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
		}
	}
}
