/*
 * Holds icon-font glyphs as one-character strings and picks a file glyph from a path's extension.
 * GetFileType compares only the lowercased last extension, so letter case never matters, and
 * anything it does not list gets the plain File glyph.
 */
using System.IO;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Glyphs of the icon font (Font Awesome 5) that the list UIs use.
	/// </summary>
	public static class FontAwesome
	{
		public const string Critical = "\uF071";
		public const string Feedback = "\uF086";
		public const string Send = "\uF1D8";
		public const string Support = "\uF1CD";
		public const string Reset = "\uF2F9";
		public const string Drive = "\uF0A0";
		public const string FileText = "\uF15C";
		public const string Group = "\uF0C0";
		public const string ExploreProjects = "\uF14E";
		public const string Layers = "\uF5FD";
		public const string Paint = "\uF1FC";
		public const string Material = "\uF53F";
		public const string Material_Unlink = "\uF127";
		public const string Manufacturer = "\uF275";
		public const string Cardboard = "\uF729";
		public const string ToggleOn = "\uF205";
		public const string ToggleOff = "\uF204";

		/// <summary>
		/// These are the glyphs GetFileType returns, together with FileText from the group above.
		/// </summary>
		public const string File = "\uF15B";
		public const string FileImage = "\uF1C5";
		public const string FilePdf = "\uF1C1";
		public const string FileArchive = "\uF1C6";
		public const string FileAudio = "\uF1C7";
		public const string FileVideo = "\uF1C8";
		public const string FileCode = "\uF1C9";
		public const string FileWord = "\uF1C2";
		public const string FileExcel = "\uF1C3";
		public const string FilePowerpoint = "\uF1C4";

		/// <summary>
		/// The file glyph that fits the path's extension, e.g. an image glyph for "plan.png".
		/// </summary>
		public static string GetFileType( string path )
		{
			// GetExtension keeps the dot and yields only the last extension, so "backup.tar.gz"
			// gives ".gz" and FileArchive, and "PLAN.JPG" becomes ".jpg". A null path returns null
			// here, and the lowercasing call then throws.
			switch( Path.GetExtension( path ).ToLowerInvariant() )
			{
				case ".png":
				case ".jpg":
				case ".jpeg":
				case ".gif":
				case ".bmp":
				case ".tif":
				case ".tiff":
					return FileImage;
				case ".pdf":
					return FilePdf;
				case ".zip":
				case ".rar":
				case ".7z":
				case ".gz":
				case ".tar":
					return FileArchive;
				case ".mp3":
				case ".wav":
				case ".ogg":
					return FileAudio;
				case ".mp4":
				case ".mov":
				case ".avi":
				case ".mkv":
					return FileVideo;
				case ".cs":
				case ".js":
				case ".json":
				case ".xml":
				case ".html":
					return FileCode;
				case ".txt":
				case ".log":
				case ".csv":
					return FileText;
				case ".doc":
				case ".docx":
					return FileWord;
				case ".xls":
				case ".xlsx":
					return FileExcel;
				case ".ppt":
				case ".pptx":
					return FilePowerpoint;
				// Extensions not listed land here, as do paths with none: "README" gives an empty
				// extension and so the File glyph.
				default:
					return File;
			}
		}
	}
}
