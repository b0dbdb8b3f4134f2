// Stand-in for the Unity engine's BoxCollider (stubs/UnityEngine): a box in the object's space
// (center, size) whose bounds follow the object's transform; no physics.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>The world box around the transformed corners.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 half = size * 0.5f;
				Bounds box = new Bounds(transform.TransformPoint(center - half), Vector3.zero);
				for (int corner = 1; corner < 8; corner++)
				{
					Vector3 offset = new Vector3((corner & 1) == 0 ? -half.x : half.x, (corner & 2) == 0 ? -half.y : half.y, (corner & 4) == 0 ? -half.z : half.z);
					box.Encapsulate(transform.TransformPoint(center + offset));
				}
				return box;
			}
		}
	}
}
