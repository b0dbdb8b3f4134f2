using UnityEngine;

namespace Quamelor.BaseDALMERA.Interface.Style
{
	/// <summary>
	/// A kind of colour in the app's styles (success, warning, ...); a style assigns it a colour.
	/// </summary>
	public class ColorType : ScriptableObject
	{
	}
}
