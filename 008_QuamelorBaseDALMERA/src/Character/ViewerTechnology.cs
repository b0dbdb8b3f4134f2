/*
 * Keeps one scene-wide object that switches the viewer between the screen and XR. SetTechnology
 * sets XRSettings.enabled to match the new type and then calls OnSwitchTechnologyDelegate with it.
 * A UI toggle reaches it through OnToggleXrEnabled.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;
using UnityEngine.XR;

namespace Quamelor.BaseDALMERA.Character
{
	/// <summary>
	/// Whether the viewer is seen on the screen or through an XR headset; each switch is announced.
	/// XR can be enabled only while a headset is present.
	/// </summary>
	public class ViewerTechnology : MonoBehaviour
	{
		public delegate void SetViewerTechnologyType( ViewerTechnologyType type );

		private static ViewerTechnology _inst;

		/// <summary>
		/// On first use it looks for an instance in the scene, else adds one to a new GameObject,
		/// so reading Instance always yields an object.
		/// </summary>
		public static ViewerTechnology Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<ViewerTechnology>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( ViewerTechnology ).ToString() ).AddComponent<ViewerTechnology>();
				}
				return _inst;
			}
		}

		/// <summary>
		/// Tells whether an instance is already known, without creating one as Instance would.
		/// </summary>
		public static bool GetHasInstance()
		{
			return _inst ? true : false;
		}

		public SetViewerTechnologyType OnSwitchTechnologyDelegate;

		protected ViewerTechnologyType ActiveType = ViewerTechnologyType.FirstPerson;

		public ViewerTechnologyType GetActiveTechnologyType()
		{
			return ActiveType;
		}

		public bool GetXrCanBeEnabled()
		{
			return XRDevice.isPresent;
		}

		public void SetTechnology( ViewerTechnologyType type )
		{
			// A request for XR without a headset becomes first person, and if that type is already
			// active nothing changes and nothing is announced.
			if( type == ViewerTechnologyType.Xr && !GetXrCanBeEnabled() )
			{
				type = ViewerTechnologyType.FirstPerson;
			}
			if( type == ActiveType )
			{
				return;
			}
			ActiveType = type;
			XRSettings.enabled = type == ViewerTechnologyType.Xr;
			OnSwitchTechnologyDelegate?.Invoke( type );
		}

		public void OnToggleXrEnabled( Id<ButtonId> id, bool isSelected )
		{
			SetTechnology( isSelected ? ViewerTechnologyType.Xr : ViewerTechnologyType.FirstPerson );
		}
	}
}
