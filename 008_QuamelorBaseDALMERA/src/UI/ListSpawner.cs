using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The spawner of a list panel's area. Besides the rows of ListPanelSpawner it adds entries
	/// cloned from a template (EntryPrefab, or the one given), which the caller then fills.
	/// </summary>
	public class ListSpawner : ListPanelSpawner
	{
		/// <summary>The template AddEntry clones when it is given none.</summary>
		public GameObject EntryPrefab { get; set; }

		public GameObject AddEntry( GameObject prefab = null )
		{
			GameObject template = prefab != null ? prefab : EntryPrefab;
			GameObject entry;
			if( template != null )
			{
				entry = Instantiate( template, transform );
				Entries.Add( entry );
			}
			else
			{
				entry = NewEntry( "Entry" );
			}
			ElementAdded();
			return entry;
		}

		/// <summary>
		/// Sets up a list button that is already an entry (else it becomes one) with a new id.
		/// </summary>
		public Id<ButtonId> AddAsButton( ListButton button, string icon, string label, Raise callback = null, ClickButton clickCallback = null )
		{
			if( !Entries.Contains( button.gameObject ) )
			{
				button.transform.SetParent( transform, false );
				Entries.Add( button.gameObject );
				ElementAdded();
			}
			Id<ButtonId> id = NewButtonId();
			button.SetUp( id, icon, ListButton.SameIcon, label, Navigation.Mode.Automatic );
			button.SetCallbacks( callback, clickCallback );
			return id;
		}

		public void RemoveEntry( GameObject entry )
		{
			if( Entries.Remove( entry ) )
			{
				RemoveObject( entry );
			}
		}
	}
}
