namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// Where an editable material library gets new materials from.
	/// </summary>
	public interface IMaterialBrowser
	{
	}
}
