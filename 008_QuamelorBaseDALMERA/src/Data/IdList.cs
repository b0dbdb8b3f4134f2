using System.Collections.Generic;
using Quamelor.BaseDALMERA.JSON;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// A list of ids that reads and writes itself as a JSON array of numbers.
	/// </summary>
	public class IdList<T> : List<Id<T>>, IJSONSerializable where T : IIdType
	{
		public IdList()
		{
		}

		public IdList( IEnumerable<Id<T>> ids ) : base( ids )
		{
		}

		public JSONNode ToJSON()
		{
			JSONNode result = new JSONArray();
			foreach( Id<T> id in this )
			{
				result[ -1 ] = id.ToJSON();
			}
			return result;
		}

		public void ParseJSON( JSONNode value )
		{
			Clear();
			for( int i = 0; i < value.Count; i++ )
			{
				Add( Id<T>.FromJSON( value[ i ] ) );
			}
		}
	}
}
