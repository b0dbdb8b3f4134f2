namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// Data assets whose order counts: reached by id or by position.
	/// </summary>
	public class DataAssetOrderedDictionary<K, V> : DataAssetDictionary<K, V> where K : IIdType where V : DataAsset<K>
	{
		public V GetIndex( int index )
		{
			return this[ index ];
		}
	}
}
