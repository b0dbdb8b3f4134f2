using System.Collections.Generic;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Character.Vista
{
	/// <summary>
	/// Keeps the vistas that can be visited, in order, and the one the camera stands at. Entering a
	/// vista puts the main camera at its camera location, looking at its target.
	/// </summary>
	public class VistaLocationAdmin : MonoBehaviour
	{
		private static VistaLocationAdmin _inst;

		public static VistaLocationAdmin Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<VistaLocationAdmin>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( VistaLocationAdmin ).ToString() ).AddComponent<VistaLocationAdmin>();
				}
				return _inst;
			}
		}

		public SetVistaInstance OnEnterVista_Delegate;
		public SetVistaInstance OnLeaveVista_Delegate;
		public Raise OnVistasChange_Delegate;

		protected List<IVistaInstance> AvaillableVistas = new List<IVistaInstance>();
		protected IVistaInstance ActiveVista;

		//  VISTAS

		/// <summary>
		/// Replaces the list; an active vista that is no longer listed is left.
		/// </summary>
		public void SetAvaillableVistas( List<IVistaInstance> vistas )
		{
			AvaillableVistas = new List<IVistaInstance>( vistas );
			if( ActiveVista != null && !AvaillableVistas.Contains( ActiveVista ) )
			{
				LeaveActiveVista();
			}
			OnVistasChange_Delegate?.Invoke();
		}

		public List<IVistaInstance> GetAvaillableVistas()
		{
			return new List<IVistaInstance>( AvaillableVistas );
		}

		public int GetVistaCount()
		{
			return AvaillableVistas.Count;
		}

		public bool GetHasAnyVistas()
		{
			return AvaillableVistas.Count > 0;
		}

		//  ACTIVE VISTA

		public IVistaInstance GetActiveVista()
		{
			return ActiveVista;
		}

		public bool GetHasActiveVista()
		{
			return ActiveVista != null;
		}

		public void SetActiveVista( int index )
		{
			if( index < 0 || index >= AvaillableVistas.Count )
			{
				DBug.Log( "No vista at " + index, "Quamelor.BaseDALMERA.Character.Vista.VistaLocationAdmin::SetActiveVista", VerbosityLevel.Warning );
				return;
			}
			SetActiveVista( AvaillableVistas[ index ] );
		}

		public void SetActiveVista( IVistaInstance vista )
		{
			if( vista == null || vista == ActiveVista )
			{
				return;
			}
			LeaveActiveVista();
			ActiveVista = vista;
			Camera camera = CameraAdmin.Instance.GetMainCamera();
			if( camera != null && vista.GetCameraLocation() != null )
			{
				camera.transform.position = vista.GetCameraLocation().position;
				camera.transform.LookAt( vista.GetLookTarget() );
			}
			OnEnterVista_Delegate?.Invoke( ActiveVista );
		}

		public void LeaveActiveVista()
		{
			if( ActiveVista == null )
			{
				return;
			}
			IVistaInstance leftVista = ActiveVista;
			ActiveVista = null;
			OnLeaveVista_Delegate?.Invoke( leftVista );
		}

		/// <summary>
		/// The next vista in the list, after the last the first; the first when none is active.
		/// </summary>
		public void ActivateNextVista()
		{
			if( AvaillableVistas.Count == 0 )
			{
				return;
			}
			int index = AvaillableVistas.IndexOf( ActiveVista );
			SetActiveVista( ( index + 1 ) % AvaillableVistas.Count );
		}

		/// <summary>
		/// The vista before the active one, before the first the last.
		/// </summary>
		public void ActivateLastVista()
		{
			if( AvaillableVistas.Count == 0 )
			{
				return;
			}
			int index = AvaillableVistas.IndexOf( ActiveVista );
			SetActiveVista( index <= 0 ? AvaillableVistas.Count - 1 : index - 1 );
		}

		//  NAMES

		/// <summary>
		/// The vista's info name, else "Standpunkt" and its place in the list.
		/// </summary>
		public string GetDisplayName_OfVista( IVistaInstance vista )
		{
			InfoData info = vista?.GetInfo();
			if( info != null && !string.IsNullOrEmpty( info.DisplayName ) )
			{
				return info.DisplayName;
			}
			return "Standpunkt " + ( AvaillableVistas.IndexOf( vista ) + 1 );
		}

		public string GetDisplayName_OfActiveVista()
		{
			return GetDisplayName_OfVista( ActiveVista );
		}
	}
}
