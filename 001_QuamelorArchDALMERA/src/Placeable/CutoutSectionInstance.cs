using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.Data.Info;

namespace Quamelor.ArchDALMERA.Placeable
{
	/// <summary>
	/// A placed cutout plane. While it exists, its root transform is one of the planes of its
	/// cutout group in the CutoutSectionAdmin.
	/// </summary>
	public class CutoutSectionInstance : PlaceableInstance<CutoutPlaceableData>
	{
		public override void SetUp(PlacementTargetType type, BasePlaceablePosition position, CutoutPlaceableData data, GetInfoSignature infoGetter)
		{
			base.SetUp(type, position, data, infoGetter);
			this.gameObject.name = "CutoutSection";
			Build();
		}

		protected override void Build()
		{
			base.Build();
			CutoutSectionAdmin.Instance.AddCutoutSection(PlaceableData.GetUniqueGroup(), RootTransform);
		}

		protected void OnDestroy()
		{
			if (IsBuilt && CutoutSectionAdmin.GetHasInstance())
			{
				CutoutSectionAdmin.Instance.RemoveCutoutSection(PlaceableData.GetUniqueGroup(), RootTransform);
			}
		}
	}
}
