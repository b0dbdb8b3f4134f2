namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// A place in the file system with the glyph that shows it.
	/// </summary>
	public class PathData
	{
		public string Path;
		public string Icon;

		public PathData( string path, string icon )
		{
			Path = path;
			Icon = icon;
		}
	}
}
