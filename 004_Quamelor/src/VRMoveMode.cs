/// <summary>
/// How the XR character moves.
/// </summary>
public enum VRMoveMode
{
	Editing,
	Flight,
	Teleporting
}
