using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// The materials every project can use: a library for each material browser, and the
	/// favourites, which stay while the app runs.
	/// </summary>
	public class GlobalMaterials : MonoBehaviour
	{
		private static GlobalMaterials _inst;

		public static GlobalMaterials Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<GlobalMaterials>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( GlobalMaterials ).ToString() ).AddComponent<GlobalMaterials>();
				}
				return _inst;
			}
		}

		public MaterialLibraryCollection Materials = new MaterialLibraryCollection();

		protected bool IsAwoken;

		protected void Awake()
		{
			if( IsAwoken )
			{
				return;
			}
			IsAwoken = true;
			if( Materials.Favorites == null )
			{
				Materials.Favorites = MaterialLibraryCollection.CreateFavorites();
			}
		}

		/// <summary>
		/// Adds a library, named by the browser, whose new materials come from it; once a browser.
		/// </summary>
		public void AddBrowser( IMaterialBrowser browser )
		{
			if( browser == null || Materials.Libraries.Exists( library => library.Browser == browser ) )
			{
				return;
			}
			MaterialLibrary library = ScriptableObject.CreateInstance<MaterialLibrary>();
			library.LibraryName = browser.GetLibraryName();
			Materials.AddLibrary( new EditableMaterialLibrary( library, browser ) );
		}
	}
}
