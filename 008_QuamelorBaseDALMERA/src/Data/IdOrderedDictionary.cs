using System;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// An IdDictionary whose values can also be reached by their position, and that reads and
	/// writes itself as a JSON object keyed by id.
	/// </summary>
	public class IdOrderedDictionary<K, V> : IdDictionary<K, V>, IJSONSerializable where K : IIdType
	{
		public V this[ int index ]
		{
			get { return Entries[ Order[ index ] ]; }
			set { Entries[ Order[ index ] ] = value; }
		}

		public JSONNode ToJSON()
		{
			JSONNode result = JSONNode.Empty();
			foreach( Id<K> id in Order )
			{
				object value = Entries[ id ];
				result[ id.ToString() ] = value is IJSONSerializable serializable ? serializable.ToJSON() : JSONNode.Parse( UnityEngine.JsonUtility.ToJson( value ) );
			}
			return result;
		}

		public void ParseJSON( JSONNode value )
		{
			Clear();
			foreach( string key in value.Keys )
			{
				V item = (V)Activator.CreateInstance( typeof( V ), true );
				if( item is IJSONSerializable serializable )
				{
					serializable.ParseJSON( value[ key ] );
				}
				else
				{
					UnityEngine.JsonUtility.FromJsonOverwrite( value[ key ].ToString(), item );
				}
				Add( new Id<K>( long.Parse( key ) ), item );
			}
		}

		/// <summary>
		/// A copy of the dictionary in the order of another one's ids; ids the other one lacks come
		/// last, in their own order. E.g. entries C, A ordered by A, B, C give A, C.
		/// </summary>
		public static R SyncDictionaryOrder<R, O>( R dictionary, IdOrderedDictionary<K, O> order ) where R : IdOrderedDictionary<K, V>, new()
		{
			R result = new R();
			foreach( Id<K> id in order.Keys )
			{
				if( dictionary.ContainsKey( id ) )
				{
					result.Add( id, dictionary[ id ] );
				}
			}
			foreach( KeyValuePair<Id<K>, V> pair in dictionary )
			{
				if( !result.ContainsKey( pair.Key ) )
				{
					result.Add( pair.Key, pair.Value );
				}
			}
			return result;
		}
	}
}
