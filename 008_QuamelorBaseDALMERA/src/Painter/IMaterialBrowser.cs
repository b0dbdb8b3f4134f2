using Quamelor.BaseDALMERA.Delegates;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// Where an editable material library gets new materials from: opened with a callback for
	/// each material it hands on and one for its closing.
	/// </summary>
	public interface IMaterialBrowser
	{
		string GetLibraryName();

		string GetBrowserLabel();

		string GetBrowseIcon();

		void Open( SetIdMaterial applyCallback, SetBool closeCallback );
	}
}
