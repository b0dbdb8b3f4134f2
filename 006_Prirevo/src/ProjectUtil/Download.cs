/*
 * Declares project enums and a metadata callback delegate; each enum's first member is zero, so
 * unset fields default to it.
 */
using Quamelor.ArchStructureDALMERA;
using Prirevo.AccountUtil;
using Prirevo.AdminUtil;
using Prirevo.DataUtil;
using Prirevo.GroupUtil;
using UnityEngine;

namespace Prirevo.ProjectUtil
{
	public enum ProjectInfoLinkSelection
	{
		None,
		All
	}

	public enum ProjectDownloadState
	{
		Clear,
		Metadata,
		Preview,
		LowEnd,
		Default,
		Backup
	}

	/// <summary>
	/// Callback type that receives a single ProjectMetadata value.
	/// </summary>
	public delegate void SetProjectMetadata(ProjectMetadata value);

	public enum ManufacturingStatus
	{
		Open,
		InProgress,
		Complete
	}
}
