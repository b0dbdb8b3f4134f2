using System.IO;
using System.Linq;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// A file staged in a local folder for upload. A file that was added since the last completed
	/// upload carries ".new" before its extension ("plan.new.pdf"); completing the folder drops
	/// the mark. A locked file is read-only.
	/// </summary>
	public class UploadFile
	{
		public const string NewMark = ".new";

		public FileInfo Info;
		public string FileName;
		public bool IsNew;

		public UploadFile( string path )
		{
			Info = new FileInfo( path );
			FileName = Path.GetFileNameWithoutExtension( path );
			IsNew = FileName.EndsWith( NewMark );
			if( IsNew )
			{
				FileName = FileName.Substring( 0, FileName.Length - NewMark.Length );
			}
		}

		public static UploadFile[] FindFilesInDirectory( string dirPath, bool includeSubdirectories = false )
		{
			if( !Directory.Exists( dirPath ) )
			{
				return new UploadFile[ 0 ];
			}
			SearchOption option = includeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			return Directory.GetFiles( dirPath, "*", option ).OrderBy( p => p ).Select( p => new UploadFile( p ) ).ToArray();
		}

		public static bool CheckHasNewFiles( UploadFile[] files )
		{
			return files.Any( f => f.IsNew );
		}

		/// <summary>
		/// Copies a file into the folder as a new file, in place of any file of the same name (a
		/// file staged as new elsewhere keeps its name: "plan.new.pdf" comes in as "plan.pdf").
		/// </summary>
		public static void ReplaceFile( string dirPath, string pathFrom, bool lockFile = false )
		{
			Directory.CreateDirectory( dirPath );
			string name = new UploadFile( pathFrom ).FileName;
			string extension = Path.GetExtension( pathFrom );
			foreach( string old in new[] { name + extension, name + NewMark + extension } )
			{
				Delete( Path.Combine( dirPath, old ) );
			}
			string target = Path.Combine( dirPath, name + NewMark + extension );
			File.Copy( pathFrom, target );
			if( lockFile )
			{
				File.SetAttributes( target, File.GetAttributes( target ) | FileAttributes.ReadOnly );
			}
		}

		/// <summary>
		/// Marks every file of the folder and its subfolders as uploaded.
		/// </summary>
		public static void CompleteDirectory( string dirPath )
		{
			foreach( UploadFile file in FindFilesInDirectory( dirPath, true ).Where( f => f.IsNew ) )
			{
				string target = Path.Combine( file.Info.DirectoryName, file.FileName + file.Info.Extension );
				Delete( target );
				File.Move( file.Info.FullName, target );
			}
		}

		static void Delete( string path )
		{
			if( File.Exists( path ) )
			{
				File.SetAttributes( path, FileAttributes.Normal );
				File.Delete( path );
			}
		}
	}
}
