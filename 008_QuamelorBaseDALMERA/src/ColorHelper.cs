using UnityEngine;

namespace Quamelor.BaseDALMERA
{
	public static class ColorHelper
	{
		/// <summary>
		/// A fully saturated colour around the colour wheel: 0 is red, 1/3 green, 2/3 blue, and 1
		/// red again.
		/// </summary>
		public static Color RainbowLerp( float value )
		{
			return Color.HSVToRGB( Mathf.Repeat( value, 1f ), 1f, 1f );
		}
	}
}
