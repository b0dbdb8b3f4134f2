using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.Data.Info;

namespace Quamelor.ArchDALMERA.Placeable
{
	/// <summary>
	/// A placed start of the image tour: the spot on a model where an image was taken.
	/// </summary>
	public class ImageTourStartInstance : PlaceableInstance<ImagePlaceableData>
	{
		public override void SetUp(PlacementTargetType type, BasePlaceablePosition position, ImagePlaceableData data, GetInfoSignature infoGetter)
		{
			base.SetUp(type, position, data, infoGetter);
			this.gameObject.name = "ImageTourStart";
			Build();
		}
	}
}
