using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data.Materials;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Painter
{
	public static class MaterialPainter
	{
		/// <summary>
		/// Gives every material slot of every renderer of the object and its children the material.
		/// </summary>
		public static void Paint( GameObject target, IdMaterial material )
		{
			if( target == null || material == null )
			{
				return;
			}
			foreach( Renderer renderer in target.GetComponentsInChildren<Renderer>( true ) )
			{
				Material[] slots = renderer.sharedMaterials;
				if( slots.Length == 0 )
				{
					slots = new Material[ 1 ];
				}
				for( int i = 0; i < slots.Length; i++ )
				{
					slots[ i ] = material.Material;
				}
				renderer.sharedMaterials = slots;
			}
		}

		/// <summary>
		/// Paints a renderer from the materials it came with: a slot whose input material has an
		/// assignment shows the assigned material, every other slot its input material.
		/// </summary>
		public static void PaintSlots( Renderer renderer, Material[] inputMaterials, List<MaterialAssignment> assignments )
		{
			Material[] slots = new Material[ inputMaterials.Length ];
			for( int i = 0; i < slots.Length; i++ )
			{
				slots[ i ] = inputMaterials[ i ];
				if( inputMaterials[ i ] == null )
				{
					continue;
				}
				MaterialAssignment assignment = assignments.Find( a => a.InputMaterialName == inputMaterials[ i ].name );
				if( assignment != null && assignment.AssignedMaterial != null )
				{
					slots[ i ] = assignment.AssignedMaterial.Material;
				}
			}
			renderer.sharedMaterials = slots;
		}
	}
}
