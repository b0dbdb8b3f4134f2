/*
 * Creates a hidden game object that carries the analytics component, configures it, starts a
 * session and logs a start-up event. LogEvent forwards to that one shared component, so Initialize
 * must run first; otherwise the field is still null and LogEvent throws a NullReferenceException.
 */
using UnityEngine;
using Google.EUDK.Analytics;

namespace Google.EUDK
{
    static class AnalyticsService
    {
        static EUDKGoogleAnalyticsV4 _googleAnalytics = null;

        public static void Initialize()
        {
            var gaGameObject = new GameObject("EUDK GA");
            // HideAndDontSave keeps the object out of the hierarchy and out of saved scenes.
            gaGameObject.hideFlags = HideFlags.HideAndDontSave;
            _googleAnalytics = gaGameObject.AddComponent<EUDKGoogleAnalyticsV4>();

            // Required fields
            _googleAnalytics.otherTrackingCode = "UA-00000000-0";

            // Optional fields
            _googleAnalytics.logLevel = EUDKGoogleAnalyticsV4.DebugMode.ERROR;
            _googleAnalytics.sendLaunchEvent = true;
            _googleAnalytics.UncaughtExceptionReporting = true;
            _googleAnalytics.productName = Application.productName;
            // Built from the runtime platform enum, so on Android this gives "platform.Android".
            _googleAnalytics.bundleIdentifier = "platform." + Application.platform;
            _googleAnalytics.bundleVersion = EUDKPlugin.VERSION;

            _googleAnalytics.StartSession();

            LogEvent("PluginState", "StartUp", "", 1);
        }

        public static void LogEvent(string category, string action, string label, long value)
        {
            _googleAnalytics.LogEvent(category, action, label, value);
        }
    }
}
