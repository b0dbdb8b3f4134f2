using System;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Interface.Style
{
	/// <summary>
	/// The colour a style gives one colour type.
	/// </summary>
	[Serializable]
	public class ColorAssignment
	{
		public ColorType Type;
		public Color Value = Color.white;

		public ColorAssignment( ColorType type, Color value )
		{
			Type = type;
			Value = value;
		}
	}
}
