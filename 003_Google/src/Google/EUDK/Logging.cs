using UnityEngine;

namespace Google.EUDK
{
	/// <summary>
	/// Generic utility for logging the specified message
	/// </summary>
	public static class Logging
	{
		/// <summary>
		/// Inside this class, LogType names this enum, hiding UnityEngine.LogType.
		/// </summary>
		public enum LogType
		{
			INFO,
			WARNING,
			ERROR,
			ASSERTION
		}

		/// <summary>
		/// Logs the specified message to the default log channel.
		/// </summary>
		/// <param name="message">
		/// A  <see cref="System.String"/>
		/// </param>
		/// <param name="type">
		/// A  <see cref="LogType"/>
		/// </param>
		public static void Log(string message, LogType type = LogType.INFO)
		{
			// Each type maps to the matching Unity Debug call; values with no case log nothing.
			switch (type)
			{
				case LogType.INFO:
					Debug.Log(message);
					break;

				case LogType.WARNING:
					Debug.LogWarning(message);
					break;

				case LogType.ERROR:
					Debug.LogError(message);
					break;

				case LogType.ASSERTION:
					Debug.LogAssertion(message);
					break;
			}
		}

		/// <summary>
		/// Logs the specified exception to the default log channel.
		/// </summary>
		/// <param name="exception">
		/// A  <see cref="System.Exception"/> to be logged.
		/// </param>
		public static void Log(System.Exception exception)
		{
			// Unity logs the exception as an error, including its stack trace.
			Debug.LogException(exception);
		}
	}
}
