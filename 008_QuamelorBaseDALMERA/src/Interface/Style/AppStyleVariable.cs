using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Interface.Style
{
	/// <summary>
	/// A style of the app: the colour of each colour type. One style is active at a time.
	/// </summary>
	public class AppStyleVariable : ScriptableObject
	{
		private static AppStyleVariable ActiveStyle;

		public List<ColorAssignment> ColorAssignments = new List<ColorAssignment>();

		public static AppStyleVariable GetActiveStyle()
		{
			return ActiveStyle;
		}

		/// <summary>
		/// With applyToScene, every stylable component of the scene takes the new style.
		/// </summary>
		public static void SetActiveStyle( AppStyleVariable style, bool applyToScene )
		{
			ActiveStyle = style;
			if( !applyToScene )
			{
				return;
			}
			foreach( IStylable stylable in FindObjectsOfType<MonoBehaviour>().OfType<IStylable>() )
			{
				stylable.ApplyStyle( style );
			}
		}

		/// <summary>
		/// The assignment of the colour type, or null when there is none.
		/// </summary>
		public static ColorAssignment SearchAssignment( List<ColorAssignment> assignments, ColorType type )
		{
			if( assignments == null || type == null )
			{
				return null;
			}
			return assignments.FirstOrDefault( assignment => assignment.Type == type );
		}
	}
}
