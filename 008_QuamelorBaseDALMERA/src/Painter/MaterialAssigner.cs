using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// Paints objects with assigned materials. A material slot is a material an object came in
	/// with, known by that material's name: an assignment gives every slot of that name, on every
	/// painted object (also on objects added later), its material; without one a slot shows the
	/// material it came with. The connected selector chooses the slots that assigning and
	/// resetting change.
	/// </summary>
	public class MaterialAssigner : MonoBehaviour
	{
		protected MaterialSelector Selector;
		protected List<GameObject> PaintedObjects = new List<GameObject>();
		protected List<MaterialAssignment> Assignments = new List<MaterialAssignment>();
		public MaterialLibraryCollection AssignableMaterials { get; protected set; }

		/// <summary>Called after the selected slots got a material (null: were reset).</summary>
		public SetIdMaterial OnApplyMaterialToSelectedSlotsDelegate;

		protected bool IsSetUp;

		/// <summary>The materials each renderer came with, taken when the assigner first saw it.</summary>
		protected Dictionary<Renderer, Material[]> InputMaterials = new Dictionary<Renderer, Material[]>();

		public void Connect( MaterialSelector selector )
		{
			Selector = selector;
		}

		public bool GetIsSetUp()
		{
			return IsSetUp;
		}

		public void SetUp( List<GameObject> paintedObjects, List<MaterialAssignment> assignments, MaterialLibraryCollection assignableMaterials )
		{
			IsSetUp = true;
			Assignments = assignments ?? new List<MaterialAssignment>();
			AssignableMaterials = assignableMaterials;
			foreach( GameObject paintedObject in paintedObjects )
			{
				AddPaintedObject( paintedObject );
			}
			PaintAll();
		}

		public void AddPaintedObject( GameObject paintedObject )
		{
			if( paintedObject == null || PaintedObjects.Contains( paintedObject ) )
			{
				return;
			}
			PaintedObjects.Add( paintedObject );
			Paint( paintedObject );
			SlotsChanged();
		}

		public void RemovePaintedObject( GameObject paintedObject )
		{
			if( !PaintedObjects.Remove( paintedObject ) )
			{
				return;
			}
			if( paintedObject != null )
			{
				foreach( Renderer renderer in paintedObject.GetComponentsInChildren<Renderer>( true ) )
				{
					InputMaterials.Remove( renderer );
				}
			}
			SlotsChanged();
		}

		//  SLOTS

		/// <summary>
		/// The names of the slots of all painted objects, each once, in the order they are met.
		/// </summary>
		public List<string> GetSlotNames()
		{
			List<string> names = new List<string>();
			foreach( Renderer renderer in GetRenderers() )
			{
				foreach( Material material in InputMaterials[ renderer ] )
				{
					if( material != null && !names.Contains( material.name ) )
					{
						names.Add( material.name );
					}
				}
			}
			return names;
		}

		/// <summary>
		/// The material assigned to the slot; null when it shows the material it came with.
		/// </summary>
		public IdMaterial GetAssignedMaterial( string slotName )
		{
			MaterialAssignment assignment = Assignments.Find( a => a.InputMaterialName == slotName );
			return assignment == null ? null : assignment.AssignedMaterial;
		}

		//  ASSIGNING

		public void AssignMaterialToSelectedSlots( IdMaterial material )
		{
			List<string> slots = GetSelectedSlots();
			if( material == null || slots.Count == 0 )
			{
				DBug.Log( "No material or no slot selected", "Quamelor.BaseDALMERA.Painter.MaterialAssigner::AssignMaterialToSelectedSlots", VerbosityLevel.Warning );
				return;
			}
			foreach( string slot in slots )
			{
				Assignments.RemoveAll( a => a.InputMaterialName == slot );
				Assignments.Add( new MaterialAssignment( slot, material ) );
			}
			PaintAll();
			if( OnApplyMaterialToSelectedSlotsDelegate != null )
			{
				OnApplyMaterialToSelectedSlotsDelegate( material );
			}
		}

		/// <summary>
		/// The selected slots show the materials they came with again.
		/// </summary>
		public void ResetSelectedSlots()
		{
			List<string> slots = GetSelectedSlots();
			Assignments.RemoveAll( a => slots.Contains( a.InputMaterialName ) );
			PaintAll();
			if( OnApplyMaterialToSelectedSlotsDelegate != null )
			{
				OnApplyMaterialToSelectedSlotsDelegate( null );
			}
		}

		public void ToggleMaterialFavorite( IdMaterial material )
		{
			AssignableMaterials.ToggleFavorite( material );
		}

		/// <summary>
		/// Highlights the given slots on every painted object; an empty list takes the highlight
		/// away.
		/// </summary>
		public void ShowHighlight( ICollection<string> slotNames )
		{
			foreach( Renderer renderer in GetRenderers() )
			{
				Material[] input = InputMaterials[ renderer ];
				bool[] highlighted = new bool[ input.Length ];
				for( int i = 0; i < input.Length; i++ )
				{
					highlighted[ i ] = input[ i ] != null && slotNames.Contains( input[ i ].name );
				}
				PaintHighlight.Show( renderer, highlighted );
			}
		}

		//  PAINTING

		protected List<string> GetSelectedSlots()
		{
			return Selector == null ? new List<string>() : Selector.GetSelectedSlots();
		}

		protected void PaintAll()
		{
			foreach( GameObject paintedObject in PaintedObjects )
			{
				Paint( paintedObject );
			}
		}

		protected void Paint( GameObject paintedObject )
		{
			foreach( Renderer renderer in GetRenderers( paintedObject ) )
			{
				MaterialPainter.PaintSlots( renderer, InputMaterials[ renderer ], Assignments );
			}
		}

		protected void SlotsChanged()
		{
			if( Selector != null )
			{
				Selector.RefreshSelectionList();
			}
		}

		/// <summary>
		/// The renderers of all painted objects that still exist; those destroyed are forgotten.
		/// </summary>
		protected List<Renderer> GetRenderers()
		{
			List<Renderer> renderers = new List<Renderer>();
			PaintedObjects.RemoveAll( paintedObject => paintedObject == null );
			foreach( Renderer gone in new List<Renderer>( InputMaterials.Keys ).FindAll( renderer => renderer == null ) )
			{
				InputMaterials.Remove( gone );
			}
			foreach( GameObject paintedObject in PaintedObjects )
			{
				renderers.AddRange( GetRenderers( paintedObject ) );
			}
			return renderers;
		}

		/// <summary>
		/// The renderers of the object and its children, highlights aside; one seen for the first
		/// time has the materials it holds now taken as the ones it came with, and is painted.
		/// </summary>
		protected List<Renderer> GetRenderers( GameObject paintedObject )
		{
			List<Renderer> renderers = new List<Renderer>();
			foreach( Renderer renderer in paintedObject.GetComponentsInChildren<Renderer>( true ) )
			{
				if( PaintHighlight.GetIsOverlay( renderer ) )
				{
					continue;
				}
				if( !InputMaterials.ContainsKey( renderer ) )
				{
					InputMaterials.Add( renderer, renderer.sharedMaterials );
					MaterialPainter.PaintSlots( renderer, InputMaterials[ renderer ], Assignments );
				}
				renderers.Add( renderer );
			}
			return renderers;
		}
	}
}
