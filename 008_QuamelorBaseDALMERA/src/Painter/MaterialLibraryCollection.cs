using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// The libraries materials can be taken from, searched in the order they were added, and the
	/// favourites. One of them is active: the one whose materials are shown to choose from.
	/// </summary>
	public class MaterialLibraryCollection
	{
		public const string FavoritesName = "Favoriten";

		public List<EditableMaterialLibrary> Libraries = new List<EditableMaterialLibrary>();

		/// <summary>
		/// The materials marked as favourites; listed after the libraries. A collection that has
		/// none takes those of the first collection added to it that has some.
		/// </summary>
		public EditableMaterialLibrary Favorites;

		/// <summary>Called when another library becomes active or a library's materials change.</summary>
		public Raise OnLibraryChange;

		protected int ActiveIndex;

		public void AddLibrary( EditableMaterialLibrary library )
		{
			Libraries.Add( library );
		}

		public void AddCollection( MaterialLibraryCollection collection )
		{
			if( collection == null )
			{
				return;
			}
			Libraries.AddRange( collection.Libraries );
			if( Favorites == null )
			{
				Favorites = collection.Favorites;
			}
		}

		/// <summary>
		/// The first material of that name in any library; null when there is none.
		/// </summary>
		public IdMaterial FindMaterial( string name )
		{
			foreach( EditableMaterialLibrary library in Libraries )
			{
				IdMaterial material = library.Library == null ? null : library.Library.GetMaterial( name );
				if( material != null )
				{
					return material;
				}
			}
			return null;
		}

		//  ACTIVE LIBRARY

		/// <summary>
		/// The libraries in the order they are listed: those added, then the favourites.
		/// </summary>
		public List<EditableMaterialLibrary> GetListedLibraries()
		{
			List<EditableMaterialLibrary> listed = new List<EditableMaterialLibrary>( Libraries );
			if( Favorites != null )
			{
				listed.Add( Favorites );
			}
			return listed;
		}

		/// <summary>
		/// The active library; null when there is none. With editable, a library that has no
		/// browser stands back for the first one that has, so new materials can still be found.
		/// </summary>
		public EditableMaterialLibrary GetActiveLibrary( bool editable = false )
		{
			List<EditableMaterialLibrary> listed = GetListedLibraries();
			if( listed.Count == 0 )
			{
				return null;
			}
			EditableMaterialLibrary active = listed[ Mathf.Clamp( ActiveIndex, 0, listed.Count - 1 ) ];
			if( editable && active.Browser == null )
			{
				EditableMaterialLibrary withBrowser = listed.Find( library => library.Browser != null );
				if( withBrowser != null )
				{
					return withBrowser;
				}
			}
			return active;
		}

		public void SetActiveLibrary( int index )
		{
			if( index < 0 || index >= GetListedLibraries().Count || index == ActiveIndex )
			{
				return;
			}
			ActiveIndex = index;
			RaiseLibraryChange();
		}

		/// <summary>
		/// What a dropdown of the libraries shows: their names, the active one, and the callback
		/// that makes the chosen one active.
		/// </summary>
		public void GetDropdownInfo( out List<string> libraryNames, out int activeIndex, out SelectDropdown callback )
		{
			libraryNames = new List<string>();
			foreach( EditableMaterialLibrary library in GetListedLibraries() )
			{
				libraryNames.Add( library.GetName() );
			}
			activeIndex = Mathf.Clamp( ActiveIndex, 0, Mathf.Max( 0, libraryNames.Count - 1 ) );
			callback = delegate( Id<DropdownId> id, int index ) { SetActiveLibrary( index ); };
		}

		//  FAVOURITES

		/// <summary>
		/// Marks the material as a favourite, or no longer; the favourites are made when there are
		/// none yet.
		/// </summary>
		public void ToggleFavorite( IdMaterial material )
		{
			if( material == null )
			{
				return;
			}
			if( Favorites == null )
			{
				Favorites = CreateFavorites();
			}
			Favorites.Library.ToggleMaterial( material );
			RaiseLibraryChange();
		}

		public static EditableMaterialLibrary CreateFavorites()
		{
			MaterialLibrary library = ScriptableObject.CreateInstance<MaterialLibrary>();
			library.LibraryName = FavoritesName;
			return new EditableMaterialLibrary( library, null );
		}

		protected void RaiseLibraryChange()
		{
			if( OnLibraryChange != null )
			{
				OnLibraryChange();
			}
		}
	}
}
