/// <summary>
/// The tools of ToolMode, in the order of their ids.
/// </summary>
public enum ToolModes
{
	Overview,
	Model,
	Layer,
	Sun,
	Settings
}
