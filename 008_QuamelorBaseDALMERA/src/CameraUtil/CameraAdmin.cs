using UnityEngine;

namespace Quamelor.BaseDALMERA.CameraUtil
{
	/// <summary>
	/// The part of the screen the viewer's camera draws into (normalized: 0,0 to 1,1 is all of it).
	/// </summary>
	public class CameraAdmin : MonoBehaviour
	{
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

		protected Rect ViewportRect = new Rect( 0f, 0f, 1f, 1f );

		public Rect GetViewportRect()
		{
			return ViewportRect;
		}

		public void SetViewportRect( Rect rect )
		{
			ViewportRect = rect;
		}
	}
}
