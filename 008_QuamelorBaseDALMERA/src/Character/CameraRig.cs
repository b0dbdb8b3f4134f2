using Quamelor.BaseDALMERA.CameraUtil;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// A character on the screen: its object is the root, and while it is possessed it is active
	/// and the app looks through its camera.
	/// </summary>
	public abstract class CameraRig : MonoBehaviour, ICharacter
	{
		[Header( "Connections" )]
		public Camera Cam;

		public void UnPossess( bool doPossess )
		{
			gameObject.SetActive( doPossess );
			if( doPossess )
			{
				CameraAdmin.Instance.SwitchCamera( Cam );
			}
		}

		public void SetLook( Vector3 cameraPosition, Vector3 lookTarget )
		{
			transform.position = cameraPosition;
			transform.LookAt( lookTarget );
		}

		public void Reset()
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}

		public Transform GetRootTransform()
		{
			return transform;
		}

		public Transform GetParentTransform()
		{
			return transform.parent;
		}

		public Camera GetCamera()
		{
			return Cam;
		}
	}
}
