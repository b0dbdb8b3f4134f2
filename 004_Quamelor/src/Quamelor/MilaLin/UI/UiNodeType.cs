namespace Quamelor.MilaLin.UI
{
	/// <summary>
	/// The kinds of node the viewer can be in.
	/// </summary>
	public enum UiNodeType
	{
		None,
		World,
		EmptyProject,
		Model
	}
}
