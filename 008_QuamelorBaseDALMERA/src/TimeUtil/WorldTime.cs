using System;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;

namespace Quamelor.BaseDALMERA.TimeUtil
{
	/// <summary>
	/// The date and time of day of the world (starting now); the interface scrolls it by minutes,
	/// days and months, and each change is announced as time text, date text and value.
	/// </summary>
	public class WorldTime : MonoBehaviour
	{
		public delegate void SetDateTime( DateTime dateTime );

		private static WorldTime _inst;

		public static WorldTime Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<WorldTime>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( WorldTime ).ToString() ).AddComponent<WorldTime>();
				}
				return _inst;
			}
		}

		public static bool GetHasInstance()
		{
			return _inst ? true : false;
		}

		public SetString OnTimeChangeStringDelegate;
		public SetString OnDateChangeStringDelegate;
		public SetDateTime OnDateTimeChangeDelegate;

		protected DateTime Current = DateTime.Now;

		public DateTime GetDateTime()
		{
			return Current;
		}

		public string GetTimeString()
		{
			return Current.ToString( "HH:mm" );
		}

		public string GetDateString()
		{
			return Current.ToString( "dd.MM.yyyy" );
		}

		public void OnInterfaceScrollMinute( float dir )
		{
			SetTime( Current.AddMinutes( Math.Sign( dir ) ) );
		}

		public void OnInterfaceScrollDay( float dir )
		{
			SetTime( Current.AddDays( Math.Sign( dir ) ) );
		}

		public void OnInterfaceScrollMonth( float dir )
		{
			SetTime( Current.AddMonths( Math.Sign( dir ) ) );
		}

		public void SetTime( DateTime dateTime )
		{
			Current = dateTime;
			OnTimeChangeStringDelegate?.Invoke( GetTimeString() );
			OnDateChangeStringDelegate?.Invoke( GetDateString() );
			OnDateTimeChangeDelegate?.Invoke( Current );
		}
	}
}
