/*
 * Image placeable: the base class stores the setup data, then the object is renamed and built at
 * once, so Build sees the filled fields.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Data.Info;

namespace Quamelor.ArchDALMERA.Placeable
{
	public class ImageInstance : PlaceableInstance<Project.ImagePlaceableData>
	{
		public override void SetUp(PlacementTargetType type, BasePlaceablePosition position, Project.ImagePlaceableData data, GetInfoSignature infoGetter)
		{
			base.SetUp(type, position, data, infoGetter);
			this.gameObject.name = "Image";
			Build();
		}
	}
}
