using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Data
{
	/// <summary>
	/// A data object with a typed id that reads and writes its serialized fields as JSON; the id
	/// stands under "Id".
	/// </summary>
	public class DataAsset<T> : ScriptableObject, IJSONSerializable where T : IIdType
	{
		public Id<T> Id = Id<T>.Empty;

		public virtual JSONNode ToJSON()
		{
			JSONNode result = JSONNode.Parse( JsonUtility.ToJson( this ) );
			result[ "Id" ] = Id.ToJSON();
			return result;
		}

		public virtual void ParseJSON( JSONNode value )
		{
			JsonUtility.FromJsonOverwrite( value.ToString(), this );
			Id = Id<T>.FromJSON( value[ "Id" ] );
		}

		/// <summary>The JSON of the asset, indented for reading.</summary>
		public string ToString_Pretty()
		{
			return ToJSON().ToString( 1 );
		}
	}
}
