// Stand-in for the Unity engine's InputTracking (stubs/UnityEngine): with no headset every tracked
// point rests at the origin.
namespace UnityEngine.XR
{
	public static class InputTracking
	{
		public static Vector3 GetLocalPosition(XRNode node)
		{
			return Vector3.zero;
		}

		public static Quaternion GetLocalRotation(XRNode node)
		{
			return Quaternion.identity;
		}
	}
}
