using System.Collections;
using System.IO;
using System.Threading.Tasks;
using Quamelor.BaseDALMERA.Data;

namespace Quamelor.BaseDALMERA
{
	public static class FileHelper
	{
		public static void EnsureDirectoryExists( string path )
		{
			if( !string.IsNullOrEmpty( path ) )
			{
				Directory.CreateDirectory( path );
			}
		}

		/// <summary>Writes the file on a worker thread, checking each given number of frames.</summary>
		public static IEnumerator SaveBytes_Async( string path, byte[] data, int framesBetweenChecks )
		{
			Task write = File.WriteAllBytesAsync( path, data );
			while( !write.IsCompleted )
			{
				for( int i = 0; i < framesBetweenChecks; i++ )
				{
					yield return null;
				}
			}
			write.Wait();
		}

		/// <summary>A folder name from a date that sorts in time order, e.g. "2021-03-05_14-30-00".</summary>
		public static string DateToDirectoryName( DateJSON date )
		{
			return date.Value.ToString( "yyyy-MM-dd_HH-mm-ss" );
		}

		public static void CopyDirectory( string fromDir, string toDir )
		{
			Directory.CreateDirectory( toDir );
			foreach( string file in Directory.GetFiles( fromDir ) )
			{
				File.Copy( file, Path.Combine( toDir, Path.GetFileName( file ) ), true );
			}
			foreach( string dir in Directory.GetDirectories( fromDir ) )
			{
				CopyDirectory( dir, Path.Combine( toDir, Path.GetFileName( dir ) ) );
			}
		}

		/// <summary>Deletes what the folder holds and keeps the folder; creates it when missing.</summary>
		public static void EmptyDirectory( string path )
		{
			if( Directory.Exists( path ) )
			{
				Directory.Delete( path, true );
			}
			Directory.CreateDirectory( path );
		}
	}
}
