using System;
using UnityEngine;

namespace Quamelor.BaseDALMERA.TimeUtil
{
	/// <summary>
	/// Turns the sun on its object to the world's time of day: at 6:00 it rises in the east, at
	/// 12:00 it stands highest, at 18:00 it sets.
	/// </summary>
	public class SunToTime : MonoBehaviour
	{
		protected void Awake()
		{
			WorldTime.Instance.OnDateTimeChangeDelegate += SetSun;
			SetSun( WorldTime.Instance.GetDateTime() );
		}

		protected void OnDestroy()
		{
			if( WorldTime.GetHasInstance() )
			{
				WorldTime.Instance.OnDateTimeChangeDelegate -= SetSun;
			}
		}

		public void SetSun( DateTime dateTime )
		{
			float hours = dateTime.Hour + dateTime.Minute / 60f;
			transform.localRotation = Quaternion.Euler( ( hours - 6f ) / 24f * 360f, -90f, 0f );
		}
	}
}
