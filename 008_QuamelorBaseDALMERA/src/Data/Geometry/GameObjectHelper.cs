using UnityEngine;

namespace Quamelor.BaseDALMERA.Data.Geometry
{
	public static class GameObjectHelper
	{
		/// <summary>
		/// Puts an object and all its children on the layer; nothing happens for no object.
		/// </summary>
		public static void SetLayerRecursively( GameObject target, int layer )
		{
			if( target == null )
			{
				return;
			}
			target.layer = layer;
			foreach( Transform child in target.transform )
			{
				SetLayerRecursively( child.gameObject, layer );
			}
		}
	}
}
