using UnityEngine;

namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// The rig that flies over the world or orbits a model: its camera stands behind and above the
	/// root, at the offset, and looks at the root.
	/// </summary>
	public class CameraRig_ThirdPerson : CameraRig
	{
		public Vector3 CamOffset = new Vector3( 0f, 10f, -20f );

		protected void Awake()
		{
			if( Cam == null )
			{
				return;
			}
			Cam.transform.localPosition = CamOffset;
			Cam.transform.localRotation = Quaternion.LookRotation( -CamOffset );
		}
	}
}
