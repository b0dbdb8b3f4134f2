using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// Chooses the material slots that the connected assigner paints. The slots are chosen from a
	/// list (the first entry chooses none) or by the material assigned to them; while selecting is
	/// enabled the chosen slots are highlighted.
	/// </summary>
	public class MaterialSelector : MonoBehaviour
	{
		public const string NoSelection = "Keine Auswahl";

		protected MaterialAssigner Assigner;

		/// <summary>Called when the slots to choose from or the chosen ones change.</summary>
		public Raise OnSelectionListChangedDelegate;

		protected List<string> SelectedSlots = new List<string>();
		protected bool SelectionEnabled;

		public void Connect( MaterialAssigner assigner )
		{
			Assigner = assigner;
		}

		//  SELECTION

		/// <summary>
		/// Selecting on: the chosen slots are highlighted. Off: nothing is chosen any more.
		/// </summary>
		public void EnDisableSelection( bool enable )
		{
			SelectionEnabled = enable;
			if( !enable )
			{
				SelectedSlots.Clear();
			}
			SelectionChanged();
		}

		/// <summary>
		/// Index 0 chooses no slot, index i the i-th slot alone.
		/// </summary>
		public void SelectMaterialSlotFromList( int index )
		{
			SelectedSlots.Clear();
			List<string> slots = GetSlotNames();
			if( index > 0 && index <= slots.Count )
			{
				SelectedSlots.Add( slots[ index - 1 ] );
			}
			SelectionChanged();
		}

		/// <summary>
		/// Chooses every slot that has a material of this id assigned, and no other.
		/// </summary>
		public void SelectAllMaterialSlotsByAssigned( Id<GeometryId> materialId )
		{
			SelectedSlots.Clear();
			foreach( string slot in GetSlotNames() )
			{
				IdMaterial assigned = Assigner.GetAssignedMaterial( slot );
				if( assigned != null && assigned.Id == materialId )
				{
					SelectedSlots.Add( slot );
				}
			}
			SelectionChanged();
		}

		/// <summary>
		/// After the painted objects changed: slots that are gone are no longer chosen.
		/// </summary>
		public void RefreshSelectionList()
		{
			List<string> slots = GetSlotNames();
			SelectedSlots.RemoveAll( slot => !slots.Contains( slot ) );
			SelectionChanged();
		}

		//  ACCESS

		public List<string> GetSelectedSlots()
		{
			return new List<string>( SelectedSlots );
		}

		public bool GetHasSelectedMaterialSlots()
		{
			return SelectedSlots.Count > 0;
		}

		/// <summary>
		/// The entries of the slot list: first the choice of none (or how many slots are chosen,
		/// when it is several), then the slots.
		/// </summary>
		public List<string> GetSelectionList()
		{
			List<string> list = new List<string>();
			list.Add( SelectedSlots.Count > 1 ? SelectedSlots.Count + " Flächen ausgewählt" : NoSelection );
			list.AddRange( GetSlotNames() );
			return list;
		}

		/// <summary>
		/// The entry of the slot list that shows the choice: the slot when it is one, else the first.
		/// </summary>
		public int GetActiveSelectionIndex()
		{
			return SelectedSlots.Count == 1 ? GetSlotNames().IndexOf( SelectedSlots[ 0 ] ) + 1 : 0;
		}

		/// <summary>
		/// Whether a chosen slot has a material assigned (so there is something to reset).
		/// </summary>
		public bool GetHasAssignedMaterial()
		{
			return SelectedSlots.Exists( slot => Assigner.GetAssignedMaterial( slot ) != null );
		}

		/// <summary>
		/// The name of the material the chosen slots have assigned; "Originalmaterial" when they
		/// show the ones they came with, "Verschiedene" when they differ.
		/// </summary>
		public string GetAssignedMaterialName()
		{
			if( SelectedSlots.Count == 0 )
			{
				return NoSelection;
			}
			IdMaterial first = Assigner.GetAssignedMaterial( SelectedSlots[ 0 ] );
			if( SelectedSlots.Exists( slot => Assigner.GetAssignedMaterial( slot ) != first ) )
			{
				return "Verschiedene";
			}
			return first == null ? "Originalmaterial" : first.Name;
		}

		//  CHANGES

		protected List<string> GetSlotNames()
		{
			return Assigner == null ? new List<string>() : Assigner.GetSlotNames();
		}

		protected void SelectionChanged()
		{
			if( Assigner != null )
			{
				Assigner.ShowHighlight( SelectionEnabled ? SelectedSlots : new List<string>() );
			}
			if( OnSelectionListChangedDelegate != null )
			{
				OnSelectionListChangedDelegate();
			}
		}
	}
}
