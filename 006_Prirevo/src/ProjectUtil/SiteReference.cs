using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.GroupUtil;
using Prirevo.ModelUtil;
using Prirevo.PhotoUtil;
using Prirevo.StorageUtil;
using UnityEngine;
using ProjectMetadata = Prirevo.ModelUtil.Projects.ProjectMetadata;

namespace Prirevo.ProjectUtil
{
	/// <summary>
	/// Kinds of site reference a project can hold.
	/// </summary>
	public enum SiteReference
	{
		SitePlan,
		OtherFiles,
		Google
	}
}
