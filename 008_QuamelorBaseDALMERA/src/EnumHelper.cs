using System;
using System.Linq;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.BaseDALMERA
{
	public static class EnumHelper
	{
		/// <summary>The member of that name, ignoring case; the default member when none fits.</summary>
		public static T StringToEnum<T>( string value ) where T : struct, Enum
		{
			return Enum.TryParse( value, true, out T result ) && Enum.IsDefined( typeof( T ), result ) ? result : default( T );
		}

		public static T JSONNodeToEnum<T>( JSONNode value ) where T : struct, Enum
		{
			return StringToEnum<T>( value );
		}

		public static T[] GetAllValues<T>() where T : struct, Enum
		{
			return Enum.GetValues( typeof( T ) ).Cast<T>().ToArray();
		}
	}
}
