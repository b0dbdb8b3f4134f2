using System;
using System.Runtime.CompilerServices;

namespace Quamelor.BaseDALMERA.Development
{
	/// <summary>
	/// The project's log. A line is written when its level is at or below Verbosity.
	/// </summary>
	public static class DBug
	{
		public const VerbosityLevel ERROR = VerbosityLevel.Error;
		public const VerbosityLevel PACKAGE_WARNING = VerbosityLevel.Warning;

		/// <summary>The most detailed level that is written to the console.</summary>
		public static VerbosityLevel Verbosity = VerbosityLevel.Warnings;

		public static void Log( object message, string classNameAndMethod = "", VerbosityLevel debugPriority = VerbosityLevel.Default, bool includeStackTrace = false )
		{
			string line = "[" + debugPriority + "] " + classNameAndMethod + ": " + message;
			if( includeStackTrace )
			{
				line += "\n" + Environment.StackTrace;
			}
			if( debugPriority > Verbosity )
			{
				return;
			}
			if( debugPriority <= VerbosityLevel.Error )
			{
				UnityEngine.Debug.LogError( line );
			}
			else if( debugPriority <= VerbosityLevel.Warning )
			{
				UnityEngine.Debug.LogWarning( line );
			}
			else
			{
				UnityEngine.Debug.Log( line );
			}
		}

		public static void Log( object message, VerbosityLevel debugPriority )
		{
			Log( message, "", debugPriority );
		}

		public static void LogW( object message, [CallerMemberName] string classNameAndMethod = "" )
		{
			Log( message, classNameAndMethod, VerbosityLevel.Warning );
		}

		public static void LogError( object message, [CallerMemberName] string classNameAndMethod = "" )
		{
			Log( message, classNameAndMethod, VerbosityLevel.Error );
		}

		public static void NOT_YET_IMPLEMENTED( [CallerMemberName] string classNameAndMethod = "" )
		{
			Log( "Not yet implemented", classNameAndMethod, VerbosityLevel.Warning );
		}

		/// <summary>Notes that the calling method runs.</summary>
		public static void Log()
		{
			System.Reflection.MethodBase method = new System.Diagnostics.StackFrame( 1 ).GetMethod();
			Log( "", method == null ? "unknown" : method.DeclaringType?.FullName + "::" + method.Name, VerbosityLevel.Debug );
		}

		/// <summary>
		/// Writes a JSON document to Logs/&lt;name&gt;.json below the app's data folder, for looking
		/// into what the app built.
		/// </summary>
		public static void LogToFile( JSON.JSONNode data, string name )
		{
			LogToFile( data == null ? "" : data.ToString( 1 ), name + ".json" );
		}

		public static void LogToFile( string text, string fileName )
		{
			string directory = System.IO.Path.Combine( UnityEngine.Application.persistentDataPath, "Logs" );
			System.IO.Directory.CreateDirectory( directory );
			System.IO.File.WriteAllText( System.IO.Path.Combine( directory, fileName ), text );
		}

		/// <summary>
		/// The object's path in the hierarchy, e.g. "Canvas/Panel/Button".
		/// </summary>
		public static string GetGameObjectPath( UnityEngine.Transform transform )
		{
			string path = transform.name;
			for( UnityEngine.Transform parent = transform.parent; parent != null; parent = parent.parent )
			{
				path = parent.name + "/" + path;
			}
			return path;
		}

		public static string StringsToString( string[] values )
		{
			return string.Join( ", ", values );
		}

		/// <summary>
		/// Copies the player log as full_log.txt into the OUT folder and opens that folder, so the
		/// user can send it.
		/// </summary>
		public static void SaveAndOpenFullLog()
		{
			string folder = PathsLocalShared.GetOUT();
			string target = folder + "/full_log.txt";
			string log = UnityEngine.Application.consoleLogPath;
			if( System.IO.File.Exists( log ) )
			{
				using( System.IO.FileStream source = new System.IO.FileStream( log, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite ) )
				using( System.IO.FileStream copy = System.IO.File.Create( target ) )
				{
					source.CopyTo( copy );
				}
			}
			else
			{
				System.IO.File.WriteAllText( target, "" );
			}
			Log( target, "Quamelor.BaseDALMERA.Development.DBug::SaveAndOpenFullLog", VerbosityLevel.Info );
			UnityEngine.Application.OpenURL( "file://" + System.IO.Path.GetFullPath( folder ) );
		}
	}
}
