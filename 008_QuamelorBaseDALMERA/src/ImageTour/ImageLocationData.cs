/*
 * Holds one tour stop's ids, pose and links, and writes and reads them as JSON on top of the base
 * asset's node. Info and geometry are not stored here: they are fetched on demand through the two
 * delegates given to CreateInstance, so an instance made by Unity's plain CreateInstance has no
 * getters and both lookups give null.
 */
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.BaseDALMERA.ImageTour
{
	/// <summary>
	/// One stop of an image tour: its image, where it was taken and the links shown on it. Info and
	/// image are looked up through the getters it was made with.
	/// </summary>
	public class ImageLocationData : DataAsset<ImageLocationId>
	{
		/// <summary>
		/// Both ids start empty, so GetInfo and GetGeometry give null until an id is set or parsed.
		/// </summary>
		public Id<InfoId> InfoId = Id<InfoId>.Empty;
		public Id<GeometryId> GeometryId = Id<GeometryId>.Empty;
		public Vector3 Position = Vector3.zero;
		public Quaternion Rotation = Quaternion.identity;
		public List<ImageTourLinkData> Links = new List<ImageTourLinkData>();

		protected GetInfoSignature InfoGetter;
		protected GetImageGeometrySignature GeometryGetter;

		public static ImageLocationData CreateInstance( GetInfoSignature infoGetter, GetImageGeometrySignature geometryGetter )
		{
			ImageLocationData location = CreateInstance<ImageLocationData>();
			location.InfoGetter = infoGetter;
			location.GeometryGetter = geometryGetter;
			return location;
		}

		public InfoData GetInfo()
		{
			// The getter is only called with a valid id; without a getter or id the result is
			// null.
			return InfoGetter == null || !InfoId.IsValid ? null : InfoGetter( InfoId );
		}

		public ImageGeometry GetGeometry()
		{
			return GeometryGetter == null || !GeometryId.IsValid ? null : GeometryGetter( GeometryId );
		}

		public override JSONNode ToJSON()
		{
			JSONNode node = base.ToJSON();
			node[ "InfoId" ] = InfoId.ToJSON();
			node[ "GeometryId" ] = GeometryId.ToJSON();
			node[ "Links" ] = new JSONArray();
			foreach( ImageTourLinkData link in Links )
			{
				// Index -1 appends to the array, so the links keep their list order.
				node[ "Links" ][ -1 ] = link.ToJSON();
			}
			return node;
		}

		public override void ParseJSON( JSONNode value )
		{
			base.ParseJSON( value );
			InfoId = Id<InfoId>.FromJSON( value[ "InfoId" ] );
			GeometryId = Id<GeometryId>.FromJSON( value[ "GeometryId" ] );
			// A fresh list replaces the old one, so parsing twice never duplicates links; an
			// absent "Links" key reads as a missing node whose Count is 0, leaving the list empty.
			Links = new List<ImageTourLinkData>();
			for( int i = 0; i < value[ "Links" ].Count; i++ )
			{
				ImageTourLinkData link = CreateInstance<ImageTourLinkData>();
				link.ParseJSON( value[ "Links" ][ i ] );
				Links.Add( link );
			}
		}
	}
}
