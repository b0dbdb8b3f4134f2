// Stand-in for the EUDK's analytics component (stubs/EUDKGoogleAnalytics): it takes the session
// settings and the events and sends nothing anywhere; an event is only written to the log.
using UnityEngine;

namespace Google.EUDK.Analytics
{
	public class EUDKGoogleAnalyticsV4 : MonoBehaviour
	{
		public enum DebugMode
		{
			ERROR
		}

		public string otherTrackingCode;
		public DebugMode logLevel;
		public bool sendLaunchEvent;
		public bool UncaughtExceptionReporting;
		public string productName;
		public string bundleIdentifier;
		public string bundleVersion;

		public void StartSession()
		{
		}

		public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
		{
			Debug.Log("Analytics (not sent): " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
		}
	}
}
