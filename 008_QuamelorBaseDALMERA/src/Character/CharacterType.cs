namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// How the viewer moves: flying, orbiting the model, standing at vistas, or in XR.
	/// </summary>
	public enum CharacterType
	{
		Fly,
		Orbit,
		Vista,
		XR_Free
	}
}
