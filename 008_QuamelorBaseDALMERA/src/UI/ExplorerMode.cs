namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// What a file explorer lets the user pick. ChooseFile is OneFile.
	/// </summary>
	public enum ExplorerMode
	{
		OneFile,
		MultipleFiles,
		TargetFolder,

		ChooseFile = OneFile
	}
}
