using System.Collections.Generic;
using Quamelor.BaseDALMERA.ImageTour;

namespace Quamelor.BaseDALMERA.Data.Info
{
	/// <summary>
	/// What an info panel shows of a thing: name, description, facts, links, tags and a slide show
	/// of images.
	/// </summary>
	public class InfoData : DataAsset<InfoId>
	{
		public string DisplayName = "";
		public string Description = "";
		public List<FactData> Facts = new List<FactData>();
		public List<LinkData> Links = new List<LinkData>();
		public List<string> Tags = new List<string>();
		protected ImageSlideshow SlideShow = new ImageSlideshow();
		public Id<GeometryId> ImageId = Id<GeometryId>.Empty;

		public ImageSlideshow GetSlideShow()
		{
			return SlideShow;
		}
	}
}
