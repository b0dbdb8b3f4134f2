using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Character.Vista
{
	/// <summary>
	/// The vistas on offer and the one the viewer stands at. Entering, leaving and a new set of
	/// vistas are announced. Next and last go round.
	/// </summary>
	public class VistaLocationAdmin : MonoBehaviour
	{
		public delegate void SetVistaSignature( IVistaInstance vista );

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

		public SetVistaSignature OnEnterVista_Delegate;
		public SetVistaSignature OnLeaveVista_Delegate;
		public Raise OnVistasChange_Delegate;

		protected List<IVistaInstance> Vistas = new List<IVistaInstance>();
		protected int ActiveIndex = -1;

		//  ACCESS

		public int GetVistaCount()
		{
			return Vistas.Count;
		}

		public List<IVistaInstance> GetAvaillableVistas()
		{
			return new List<IVistaInstance>( Vistas );
		}

		public IVistaInstance GetActiveVista()
		{
			return ActiveIndex >= 0 ? Vistas[ ActiveIndex ] : null;
		}

		public bool GetHasActiveVista()
		{
			return GetActiveVista() != null;
		}

		/// <summary>
		/// The name in the vista's info, else "Standpunkt" and its number.
		/// </summary>
		public string GetDisplayName_OfVista( IVistaInstance vista )
		{
			InfoData info = vista == null ? null : vista.GetInfo();
			if( info != null && !string.IsNullOrEmpty( info.DisplayName ) )
			{
				return info.DisplayName;
			}
			return "Standpunkt " + ( Vistas.IndexOf( vista ) + 1 );
		}

		public string GetDisplayName_OfActiveVista()
		{
			return GetDisplayName_OfVista( GetActiveVista() );
		}

		//  CHANGES

		/// <summary>
		/// Leaves the vista the viewer stands at, then offers the new ones.
		/// </summary>
		public void SetAvaillableVistas( List<IVistaInstance> vistas )
		{
			LeaveActiveVista();
			Vistas = new List<IVistaInstance>( vistas );
			if( OnVistasChange_Delegate != null )
			{
				OnVistasChange_Delegate();
			}
		}

		/// <summary>
		/// An index outside the vistas, or the active one, changes nothing.
		/// </summary>
		public void SetActiveVista( int index )
		{
			if( index < 0 || index >= Vistas.Count || index == ActiveIndex )
			{
				return;
			}
			LeaveActiveVista();
			ActiveIndex = index;
			if( OnEnterVista_Delegate != null )
			{
				OnEnterVista_Delegate( Vistas[ index ] );
			}
		}

		public void SetActiveVista( IVistaInstance vista )
		{
			SetActiveVista( Vistas.IndexOf( vista ) );
		}

		public void LeaveActiveVista()
		{
			IVistaInstance left = GetActiveVista();
			if( left == null )
			{
				return;
			}
			ActiveIndex = -1;
			if( OnLeaveVista_Delegate != null )
			{
				OnLeaveVista_Delegate( left );
			}
		}

		public void ActivateNextVista()
		{
			if( Vistas.Count == 0 )
			{
				return;
			}
			SetActiveVista( ( ActiveIndex + 1 ) % Vistas.Count );
		}

		public void ActivateLastVista()
		{
			if( Vistas.Count == 0 )
			{
				return;
			}
			SetActiveVista( ActiveIndex <= 0 ? Vistas.Count - 1 : ActiveIndex - 1 );
		}
	}
}
