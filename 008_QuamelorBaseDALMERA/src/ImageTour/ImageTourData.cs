/*
 * Holds a tour's locations in tour order and serializes them under a single "Locations" key. The
 * info getter passed to CreateInstance only answers GetInfo and is not serialized, so a tour made
 * with Unity's plain CreateInstance returns null from GetInfo.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.BaseDALMERA.ImageTour
{
	/// <summary>
	/// An image tour: its locations in tour order.
	/// </summary>
	public class ImageTourData : ScriptableObject, IJSONSerializable
	{
		public DataAssetOrderedDictionary<ImageLocationId, ImageLocationData> Locations = new DataAssetOrderedDictionary<ImageLocationId, ImageLocationData>();

		protected GetInfoSignature InfoGetter;

		public static ImageTourData CreateInstance( GetInfoSignature infoGetter )
		{
			ImageTourData tour = CreateInstance<ImageTourData>();
			tour.InfoGetter = infoGetter;
			return tour;
		}

		public InfoData GetInfo( Id<InfoId> id )
		{
			return InfoGetter == null ? null : InfoGetter( id );
		}

		public JSONNode ToJSON()
		{
			JSONNode node = JSONNode.Empty();
			node[ "Locations" ] = Locations.ToJSON();
			return node;
		}

		public void ParseJSON( JSONNode value )
		{
			Locations.ParseJSON( value[ "Locations" ] );
		}
	}
}
