using System.Collections.Generic;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	/// <summary>
	/// Paints objects with assigned materials: each assignment replaces the slots that came in with
	/// its input material name, on every painted object, also on objects added later.
	/// </summary>
	public class MaterialAssigner : MonoBehaviour
	{
		protected MaterialSelector Selector;
		protected List<GameObject> PaintedObjects = new List<GameObject>();
		protected List<MaterialAssignment> Assignments = new List<MaterialAssignment>();
		public MaterialLibraryCollection AssignableMaterials { get; protected set; }

		public void Connect( MaterialSelector selector )
		{
			Selector = selector;
		}

		public void SetUp( List<GameObject> paintedObjects, List<MaterialAssignment> assignments, MaterialLibraryCollection assignableMaterials )
		{
			Assignments = assignments;
			AssignableMaterials = assignableMaterials;
			foreach( GameObject paintedObject in paintedObjects )
			{
				AddPaintedObject( paintedObject );
			}
			foreach( GameObject paintedObject in PaintedObjects )
			{
				Paint( paintedObject );
			}
		}

		public void AddPaintedObject( GameObject paintedObject )
		{
			if( paintedObject == null || PaintedObjects.Contains( paintedObject ) )
			{
				return;
			}
			PaintedObjects.Add( paintedObject );
			Paint( paintedObject );
		}

		public void RemovePaintedObject( GameObject paintedObject )
		{
			PaintedObjects.Remove( paintedObject );
		}

		protected void Paint( GameObject paintedObject )
		{
			foreach( MaterialAssignment assignment in Assignments )
			{
				MaterialPainter.PaintSlots( paintedObject, assignment.InputMaterialName, assignment.AssignedMaterial );
			}
		}
	}
}
