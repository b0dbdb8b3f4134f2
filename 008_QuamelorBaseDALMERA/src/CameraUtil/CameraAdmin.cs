using UnityEngine;

namespace Quamelor.BaseDALMERA.CameraUtil
{
	/// <summary>
	/// Knows the camera the app looks through, and tells listeners when it is switched, and the part
	/// of the screen it draws into (normalized: 0,0 to 1,1 is all of it).
	/// </summary>
	public class CameraAdmin : MonoBehaviour
	{
		public delegate void SetCamera( Camera camera );

		private static CameraAdmin _inst;

		public static CameraAdmin Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<CameraAdmin>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( CameraAdmin ).ToString() ).AddComponent<CameraAdmin>();
				}
				return _inst;
			}
		}

		public SetCamera OnCameraSwitchDelegate;

		protected Camera MainCamera;

		/// <summary>
		/// The camera switched to, else the scene's main camera.
		/// </summary>
		public Camera GetMainCamera()
		{
			if( MainCamera == null )
			{
				MainCamera = Camera.main;
			}
			return MainCamera;
		}

		/// <summary>
		/// The camera switched to draws into the viewport rect.
		/// </summary>
		public void SwitchCamera( Camera camera )
		{
			MainCamera = camera;
			if( camera != null )
			{
				camera.rect = ViewportRect;
			}
			OnCameraSwitchDelegate?.Invoke( camera );
		}

		protected Rect ViewportRect = new Rect( 0f, 0f, 1f, 1f );

		public Rect GetViewportRect()
		{
			return ViewportRect;
		}

		/// <summary>
		/// The camera the app looks through draws into this part of the screen from now on.
		/// </summary>
		public void SetViewportRect( Rect rect )
		{
			ViewportRect = rect;
			if( GetMainCamera() != null )
			{
				GetMainCamera().rect = rect;
			}
		}

		public static bool GetHasInstance()
		{
			return _inst ? true : false;
		}
	}
}
