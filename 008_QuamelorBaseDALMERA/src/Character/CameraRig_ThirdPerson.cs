namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// The rig that flies over the world or orbits a model.
	/// </summary>
	public class CameraRig_ThirdPerson : CameraRig
	{
	}
}
