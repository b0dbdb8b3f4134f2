using UnityEngine;

namespace Quamelor.BaseDALMERA.Data.Materials
{
	public static class MaterialHelper
	{
		/// <summary>
		/// The main texture of the material; null when it has none or is no material.
		/// </summary>
		public static Texture2D GetTextureFromMaterial( Material material )
		{
			if( material == null )
			{
				return null;
			}
			return material.mainTexture as Texture2D;
		}
	}
}
