using System.Collections.Generic;
using UnityEngine;

namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// The folder name that the server uses for each platform's builds.
	/// </summary>
	public static class Platform
	{
		public static readonly Dictionary<RuntimePlatform, string> PlatformDirectoryNames = new Dictionary<RuntimePlatform, string>
		{
			{ RuntimePlatform.WindowsPlayer, "Win" },
			{ RuntimePlatform.WindowsEditor, "Win" },
			{ RuntimePlatform.OSXPlayer, "Mac" },
			{ RuntimePlatform.OSXEditor, "Mac" },
			{ RuntimePlatform.LinuxPlayer, "Linux" },
			{ RuntimePlatform.LinuxEditor, "Linux" },
			{ RuntimePlatform.Android, "Android" },
			{ RuntimePlatform.IPhonePlayer, "iOS" },
			{ RuntimePlatform.WebGLPlayer, "WebGL" }
		};

		/// <summary>The folder name of the running platform; the editor counts as its player.</summary>
		public static string GetDirectoryName( bool current )
		{
			return PlatformDirectoryNames[ Application.platform ];
		}

		/// <summary>False for the folder of another platform's builds; true for any other folder.</summary>
		public static bool CheckDirectoryCompatibility( string directoryName, bool current )
		{
			return !PlatformDirectoryNames.ContainsValue( directoryName ) || directoryName == GetDirectoryName( current );
		}

		/// <summary>An extension with its leading dot.</summary>
		public static string SaveExtension( string extension )
		{
			return string.IsNullOrEmpty( extension ) || extension.StartsWith( "." ) ? extension : "." + extension;
		}
	}
}
