// Stand-in for the Unity engine's Debug (stubs/UnityEngine): the log goes to standard error and
// to Application.consoleLogPath.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Every log line as it is written; tests and the host may listen.</summary>
		public static event Action<LogType, string> LogWritten;

		public static bool isDebugBuild
		{
			// Always true in this stub, whereas Unity gives true only in the editor and in
			// development builds.
			get { return true; }
		}

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string line = (type == LogType.Log ? "" : type + ": ") + text;
			Console.Error.WriteLine(line);
			try
			{
				File.AppendAllText(Application.consoleLogPath, line + Environment.NewLine);
			}
			catch (IOException)
			{
			}
			LogWritten?.Invoke(type, text);
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(LogType.Log, string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write(LogType.Warning, string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(LogType.Error, string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception);
		}

		public static void LogAssertion(object message)
		{
			Write(LogType.Assert, message);
		}

		public static void Assert(bool condition, object message = null)
		{
			if (!condition)
			{
				Write(LogType.Assert, message ?? "Assertion failed");
			}
		}

		/// <summary>
		/// Does nothing in this stub; in Unity it pauses the editor.
		/// </summary>
		public static void Break()
		{
		}

		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
		{
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
