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
		/// Gives the slots that hold a material of the given name the new material.
		/// </summary>
		public static void PaintSlots( GameObject target, string slotMaterialName, IdMaterial material )
		{
			if( target == null || material == null )
			{
				return;
			}
			foreach( Renderer renderer in target.GetComponentsInChildren<Renderer>( true ) )
			{
				Material[] slots = renderer.sharedMaterials;
				for( int i = 0; i < slots.Length; i++ )
				{
					if( slots[ i ] != null && slots[ i ].name == slotMaterialName )
					{
						slots[ i ] = material.Material;
					}
				}
				renderer.sharedMaterials = slots;
			}
		}
	}
}
