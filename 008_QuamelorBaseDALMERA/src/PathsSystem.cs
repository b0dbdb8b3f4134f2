using System;
using System.Collections.Generic;
using System.IO;

namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// Places of the user's system that a file explorer offers first.
	/// </summary>
	public static class PathsSystem
	{
		/// <summary>
		/// Home, desktop, documents, downloads and pictures, those that exist, each once.
		/// </summary>
		public static List<PathData> GetCommonSystemPaths()
		{
			string home = Environment.GetFolderPath( Environment.SpecialFolder.UserProfile );
			List<PathData> candidates = new List<PathData>
			{
				new PathData( home, "\uF015" ),
				new PathData( Environment.GetFolderPath( Environment.SpecialFolder.DesktopDirectory ), "\uF108" ),
				new PathData( Environment.GetFolderPath( Environment.SpecialFolder.MyDocuments ), "\uF15C" ),
				new PathData( string.IsNullOrEmpty( home ) ? "" : Path.Combine( home, "Downloads" ), "\uF019" ),
				new PathData( Environment.GetFolderPath( Environment.SpecialFolder.MyPictures ), "\uF03E" )
			};
			List<PathData> paths = new List<PathData>();
			foreach( PathData candidate in candidates )
			{
				if( Directory.Exists( candidate.Path ) && !paths.Exists( p => p.Path == candidate.Path ) )
				{
					paths.Add( candidate );
				}
			}
			return paths;
		}
	}
}
