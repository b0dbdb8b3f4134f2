using UnityEngine;

namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// A character the viewer moves through the scene with: it takes or gives up control, and its
	/// root sits below the parent that places it in the world.
	/// </summary>
	public interface ICharacter
	{
		void UnPossess( bool doPossess );
		void SetLook( Vector3 cameraPosition, Vector3 lookTarget );
		void Reset();
		Transform GetRootTransform();
		Transform GetParentTransform();
		Camera GetCamera();
	}
}
