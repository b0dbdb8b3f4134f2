// Stand-in for the Unity engine's InputTracking (stubs/UnityEngine): nothing is tracked, so without a
// headset every point rests at the origin; with one (XRDevice) the headset and its controllers rest
// where a standing user holds them: the head 1.6 m above the floor, the eyes 64 mm apart, the hands
// in front, all facing forward.
namespace UnityEngine.XR
{
	public static class InputTracking
	{
		public static Vector3 GetLocalPosition(XRNode node)
		{
			if (!XRDevice.isPresent)
			{
				return Vector3.zero;
			}
			switch (node)
			{
				case XRNode.LeftEye:
					return new Vector3(-0.032f, 1.6f, 0f);
				case XRNode.RightEye:
					return new Vector3(0.032f, 1.6f, 0f);
				case XRNode.Head:
					return new Vector3(0f, 1.6f, 0f);
				case XRNode.LeftHand:
					return new Vector3(-0.2f, 1.1f, 0.3f);
				case XRNode.RightHand:
					return new Vector3(0.2f, 1.1f, 0.3f);
				default:
					return Vector3.zero;
			}
		}

		public static Quaternion GetLocalRotation(XRNode node)
		{
			return Quaternion.identity;
		}
	}
}
