namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// A material library with the browser new materials come from (none for a fixed library).
	/// </summary>
	public class EditableMaterialLibrary
	{
		public MaterialLibrary Library;
		public IMaterialBrowser Browser;

		public EditableMaterialLibrary( MaterialLibrary library, IMaterialBrowser browser )
		{
			Library = library;
			Browser = browser;
		}
	}
}
