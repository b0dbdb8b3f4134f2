using UnityEngine;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// Data assets by their id, in the order they were added. Add without a value makes a new
	/// asset and gives it its key as Id: the next free id (one above the highest), or the one
	/// asked for.
	/// </summary>
	public class DataAssetDictionary<K, V> : IdOrderedDictionary<K, V> where K : IIdType where V : DataAsset<K>
	{
		public Id<K> Add()
		{
			return Add( GetNextId() );
		}

		public Id<K> AddToList()
		{
			return Add();
		}

		public Id<K> Add( Id<K> id )
		{
			V asset = ScriptableObject.CreateInstance<V>();
			asset.Id = id;
			Add( id, asset );
			return id;
		}

		protected Id<K> GetNextId()
		{
			long next = 0;
			foreach( Id<K> id in Order )
			{
				if( id >= next )
				{
					next = (long)id + 1;
				}
			}
			return new Id<K>( next );
		}
	}
}
