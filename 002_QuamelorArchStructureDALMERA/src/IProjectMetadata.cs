/*
 * A read-only view of a project's metadata as getter methods, implemented by
 * ProjectInstanceMetadata. ProjectThumbs reads only GetPathsImages through it, so any
 * implementation can feed thumbnail loading.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using UnityEngine;

namespace Quamelor.ArchStructureDALMERA
{
	public interface IProjectMetadata
    {
        Id<ProjectId> GetId();
        ProjectLifecycleStatus GetLifecycleStatus();
        bool GetHasVersion_Approval();
        string GetName();
        string GetDescription();
        System.Collections.Generic.List<FactData> GetFacts();
        string GetWebsite();
        System.Collections.Generic.List<string> GetTags();
        Id<AccountId> GetOwnerId();
        string[] GetPathsImages();
    }
}
