/// <summary>
/// The app variants AppSwitch builds a SubApp for.
/// </summary>
public enum SubAppType
{
	MilaLin,
	Draronia,
	ArchViewer
}
