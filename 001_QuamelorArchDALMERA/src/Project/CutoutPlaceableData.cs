/*
 * Placeable data for a cutout that also records its project and its cutout group, both starting
 * Empty; GetUniqueGroup casts the two ids to long and folds them into one id.
 */
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class CutoutPlaceableData : BasePlaceableData
    {
        public Id<ProjectId> ProjectId = Id<ProjectId>.Empty;
        public Id<CutoutGroupId> Group = Id<CutoutGroupId>.Empty;
        public Id<UniqueCutoutGroupId> GetUniqueGroup()
        {
            return new Id<UniqueCutoutGroupId>(MathHelper.UniqueIdFromPair((long)ProjectId, (long)Group));
        }
    }
}
