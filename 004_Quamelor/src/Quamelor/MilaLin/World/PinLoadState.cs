namespace Quamelor.MilaLin.World
{
	/// <summary>
	/// How far a project pin has loaded its project.
	/// </summary>
	public enum PinLoadState
	{
		Minimal,
		Preview,
		Live,
		Update,
		Approval
	}
}
