using System.IO;
using UnityEngine;

namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// The app's local folders, each below the persistent data path and without a trailing
	/// separator, so server paths that begin with "/" can be appended.
	/// </summary>
	public static class PathsLocal
	{
		public static string GetRootQuamelor()
		{
			return Application.persistentDataPath;
		}

		public static string GetCACHE()
		{
			return Ensure( GetRootQuamelor() + "/CACHE" );
		}

		public static string GetDROP()
		{
			return Ensure( GetRootQuamelor() + "/DROP" );
		}

		/// <summary>
		/// Each path below the root.
		/// </summary>
		public static string[] CombinePathArray( string root, string[] paths )
		{
			return System.Array.ConvertAll( paths, path => root + path );
		}

		internal static string Ensure( string path )
		{
			Directory.CreateDirectory( path );
			return path;
		}
	}
}
