/*
 * Site reference kinds; SitePlan is zero, so unset values default to it.
 */
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.GroupUtil;
using UnityEngine;

namespace Prirevo.ProjectUtil
{
	public enum SiteReference
	{
		SitePlan,
		OtherFiles,
		Google
	}
}
