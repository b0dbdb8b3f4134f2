using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.BaseDALMERA.ImageTour
{
	/// <summary>
	/// A spot on a tour image that links somewhere (another image of the tour, as a project link).
	/// </summary>
	public class ImageTourLinkData : ScriptableObject, IJSONSerializable
	{
		public Vector3 Position = Vector3.zero;
		public Quaternion Rotation = Quaternion.identity;
		public LinkData Link;

		public JSONNode ToJSON()
		{
			JSONNode node = JSONNode.Parse( JsonUtility.ToJson( this ) );
			if( Link != null )
			{
				node[ "Link" ] = JSONNode.Parse( JsonUtility.ToJson( Link ) );
			}
			return node;
		}

		public void ParseJSON( JSONNode value )
		{
			JsonUtility.FromJsonOverwrite( value.ToString(), this );
			Link = CreateInstance<LinkData>();
			JsonUtility.FromJsonOverwrite( value[ "Link" ].ToString(), Link );
		}
	}
}
