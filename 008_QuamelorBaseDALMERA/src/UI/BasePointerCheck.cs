using Quamelor.BaseDALMERA.CameraUtil;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Reads the pointer each frame: its position, a click going down, and the scene objects under
	/// it on the close and the far layers. A click going up is announced with whether it went down
	/// and up over the interface and whether the pointer was dragged meanwhile.
	/// </summary>
	public class BasePointerCheck : MonoBehaviour
	{
		public delegate void SetClickUp( bool upOnInterface, bool downOnInterface, bool isDragging );

		private static BasePointerCheck _inst;

		public static BasePointerCheck Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<BasePointerCheck>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( BasePointerCheck ).ToString() ).AddComponent<BasePointerCheck>();
				}
				return _inst;
			}
		}

		public static bool GetHasInstance()
		{
			return _inst ? true : false;
		}

		public SetClickUp OnClickUpDelegate;
		public SetClickUp OnClickUpSingleDelegate;

		/// <summary>
		/// A pointer moved further than this many pixels while down is dragging.
		/// </summary>
		protected float DragThreshold = 8f;
		protected float RayDistanceClose = 500f;

		protected virtual int LayerMaskClose
		{
			get { return 0; }
		}

		protected virtual int LayerMaskFar
		{
			get { return 0; }
		}

		protected Vector2 Drag;
		protected Vector2 PointerPos;
		protected Vector2 PointerDownPos;
		protected bool ClickDown;
		protected bool DownOnInterface;
		protected bool IsDragging;
		protected int TouchCount;
		protected RaycastHit RayHitClose;
		protected RaycastHit RayHitFar;

		protected Camera Cam;

		/// <summary>
		/// Rays go through the camera the app looks through; PointerCheck stops following it when
		/// it is destroyed.
		/// </summary>
		protected void Awake()
		{
			_inst = this;
			Cam = CameraAdmin.Instance.GetMainCamera();
			CameraAdmin.Instance.OnCameraSwitchDelegate += OnCameraSwitch;
		}

		protected void OnCameraSwitch( Camera camera )
		{
			Cam = camera;
		}

		protected void Update()
		{
			TouchCount = Input.touchCount;
			PointerPos = TouchCount > 0 ? Input.GetTouch( 0 ).position : ( Vector2 )Input.mousePosition;
			ClickDown = Input.GetMouseButtonDown( 0 );
			if( ClickDown )
			{
				PointerDownPos = PointerPos;
				DownOnInterface = GetPointerIsOverUI();
				IsDragging = false;
			}
			if( Input.GetMouseButton( 0 ) && ( PointerPos - PointerDownPos ).magnitude > DragThreshold )
			{
				IsDragging = true;
			}
			if( Input.GetMouseButtonUp( 0 ) )
			{
				bool upOnInterface = GetPointerIsOverUI();
				OnClickUpDelegate?.Invoke( upOnInterface, DownOnInterface, IsDragging );
				if( TouchCount <= 1 )
				{
					OnClickUpSingleDelegate?.Invoke( upOnInterface, DownOnInterface, IsDragging );
				}
			}
			RayHitClose = new RaycastHit();
			RayHitFar = new RaycastHit();
			if( Cam != null && GetCanRayCastScene() )
			{
				Ray ray = Cam.ScreenPointToRay( PointerPos );
				Physics.Raycast( ray, out RayHitClose, RayDistanceClose, LayerMaskClose );
				RayHitFar = RaycastFar( ray, LayerMaskFar );
			}
		}

		public bool GetPointerIsOverUI()
		{
			return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
		}

		protected bool GetCanRayCastScene()
		{
			return !GetPointerIsOverUI();
		}

		protected float GetMouse_AxisRaw_X()
		{
			return Input.GetAxisRaw( "Mouse X" );
		}

		protected float GetMouse_AxisRaw_Y()
		{
			return Input.GetAxisRaw( "Mouse Y" );
		}

		protected RaycastHit RaycastFar( Ray ray, int layerMask )
		{
			RaycastHit hit;
			Physics.Raycast( ray, out hit, Mathf.Infinity, layerMask );
			return hit;
		}
	}
}
