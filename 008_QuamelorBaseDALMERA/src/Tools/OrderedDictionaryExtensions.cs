using System.Collections.Generic;

namespace Quamelor.BaseDALMERA.Tools
{
	public static class OrderedDictionaryExtensions
	{
		/// <summary>
		/// The value at a position of the dictionary's order.
		/// </summary>
		public static V GetIndex<K, V>( this OrderedDictionary<K, V> dictionary, int index )
		{
			return dictionary.GetAt( index ).Value;
		}
	}
}
