using System.Collections.Generic;
using UnityEngine;

namespace Quamelor.BaseDALMERA.JSON
{
	/// <summary>
	/// Base of the classes that read their facts straight from a JSON node the server sent.
	/// </summary>
	public class JSONDataAccessor : ScriptableObject
	{
		protected JSONNode Data;

		public JSONDataAccessor( string data )
		{
			SetData( data );
		}

		public JSONDataAccessor( JSONNode data )
		{
			SetData( data );
		}

		public void SetData( string value )
		{
			Data = JSONNode.Parse( value );
		}

		public void SetData( JSONNode value )
		{
			Data = value ?? JSONNode.Parse( null );
		}

		public JSONNode GetData()
		{
			return Data;
		}

		/// <summary>One accessor for each entry of a JSON array.</summary>
		public static T[] JSONNodeToArray<T>( JSONNode value ) where T : JSONDataAccessor, new()
		{
			return JSONNodeToList<T>( value ).ToArray();
		}

		public static List<T> JSONNodeToList<T>( JSONNode value ) where T : JSONDataAccessor, new()
		{
			List<T> result = new List<T>();
			for( int i = 0; value != null && i < value.Count; i++ )
			{
				T item = new T();
				item.SetData( value[ i ] );
				result.Add( item );
			}
			return result;
		}
	}
}
