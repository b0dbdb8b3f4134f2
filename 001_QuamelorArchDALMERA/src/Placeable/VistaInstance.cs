/*
 * Vista placeable: after the shared setup and build it names itself, then exposes the Content
 * child as the camera spot and the root as the point to look at.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.Data.Info;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Placeable
{
	public class VistaInstance : PlaceableInstance<VistaPlaceableData>, IVistaInstance
	{
		public override void SetUp(PlacementTargetType type, BasePlaceablePosition position, VistaPlaceableData data, GetInfoSignature infoGetter)
		{
			base.SetUp(type, position, data, infoGetter);
			this.gameObject.name = "Vista";
			Build();
		}

		public Transform GetCameraLocation()
		{
			return ContentTransform;
		}

		public Transform GetLookTarget()
		{
			return RootTransform;
		}
	}
}
