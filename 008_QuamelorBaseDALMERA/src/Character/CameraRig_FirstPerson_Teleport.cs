namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// The rig that stands at the vistas and teleports between them.
	/// </summary>
	public class CameraRig_FirstPerson_Teleport : CameraRig
	{
	}
}
