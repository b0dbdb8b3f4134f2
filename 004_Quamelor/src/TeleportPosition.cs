using UnityEngine;

/// <summary>
/// Where a teleport ray ends: the hit point and its normal, and the feet and head positions the
/// character takes there.
/// </summary>
public class TeleportPosition
{
	public Vector3 HitPos;
	public Vector3 HitNor;
	public Vector3 FeetPos;
	public Vector3 HeadPos;
}
