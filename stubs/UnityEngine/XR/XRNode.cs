// Stand-in for the Unity engine's XRNode (stubs/UnityEngine): the tracked points of a headset.
namespace UnityEngine.XR
{
	public enum XRNode
	{
		LeftEye = 0,
		RightEye = 1,
		Head = 3,
		LeftHand = 4,
		RightHand = 5
	}
}
