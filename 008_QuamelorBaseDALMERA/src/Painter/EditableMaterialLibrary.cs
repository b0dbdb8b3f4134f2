using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;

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

		public string GetName()
		{
			return Library == null ? "" : Library.LibraryName;
		}

		/// <summary>
		/// Opens the browser: each material it hands on joins the library, and the library's
		/// material goes on to the apply callback.
		/// </summary>
		public void OpenEditor( SetIdMaterial applyCallback, SetBool closeCallback )
		{
			if( Browser == null )
			{
				DBug.Log( "The library " + GetName() + " has no browser", "Quamelor.BaseDALMERA.Painter.EditableMaterialLibrary::OpenEditor", VerbosityLevel.Warning );
				return;
			}
			Browser.Open( delegate( IdMaterial material )
			{
				if( material == null )
				{
					return;
				}
				IdMaterial libraryMaterial = Library.AddMaterial( material );
				if( applyCallback != null )
				{
					applyCallback( libraryMaterial );
				}
			}, closeCallback );
		}
	}
}
