namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// Folders that the user shares with other programs.
	/// </summary>
	public static class PathsLocalShared
	{
		public static string GetOUT()
		{
			return PathsLocal.Ensure( PathsLocal.GetRootQuamelor() + "/OUT" );
		}
	}
}
