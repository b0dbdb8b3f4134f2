using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// Values by typed id, enumerated in the order they were added.
	/// </summary>
	public class IdDictionary<K, V> : IEnumerable<KeyValuePair<Id<K>, V>> where K : IIdType
	{
		protected readonly Dictionary<Id<K>, V> Entries = new Dictionary<Id<K>, V>();
		protected readonly IdList<K> Order = new IdList<K>();

		public int Count
		{
			get { return Order.Count; }
		}

		/// <summary>A copy of the ids, so the dictionary may change while they are walked.</summary>
		public IdList<K> Keys
		{
			get { return new IdList<K>( Order ); }
		}

		public List<V> Values
		{
			get { return Order.Select( id => Entries[ id ] ).ToList(); }
		}

		public V this[ Id<K> id ]
		{
			get { return Entries[ id ]; }
			set { SetId( id, value ); }
		}

		public bool ContainsKey( Id<K> id )
		{
			return Entries.ContainsKey( id );
		}

		public bool TryGetValue( Id<K> id, out V value )
		{
			return Entries.TryGetValue( id, out value );
		}

		/// <summary>Throws on an id that is already present.</summary>
		public virtual void Add( Id<K> id, V value )
		{
			Entries.Add( id, value );
			Order.Add( id );
		}

		/// <summary>Replaces the value of an id, or adds it at the end.</summary>
		public virtual void SetId( Id<K> id, V value )
		{
			if( !Entries.ContainsKey( id ) )
			{
				Order.Add( id );
			}
			Entries[ id ] = value;
		}

		public virtual bool Remove( Id<K> id )
		{
			Order.Remove( id );
			return Entries.Remove( id );
		}

		public virtual void Clear()
		{
			Entries.Clear();
			Order.Clear();
		}

		public IEnumerator<KeyValuePair<Id<K>, V>> GetEnumerator()
		{
			foreach( Id<K> id in Order.ToArray() )
			{
				yield return new KeyValuePair<Id<K>, V>( id, Entries[ id ] );
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>The value of an id; the default value (null) when the id is not present.</summary>
		public V GetId( Id<K> id )
		{
			return Entries.TryGetValue( id, out V value ) ? value : default( V );
		}

		public IEnumerable<KeyValuePair<Id<K>, V>> OrderByAscendingKey()
		{
			return this.OrderBy( pair => pair.Key ).ToList();
		}

		public IEnumerable<KeyValuePair<Id<K>, V>> OrderByAscendingValue()
		{
			return this.OrderBy( pair => pair.Value ).ToList();
		}
	}
}
