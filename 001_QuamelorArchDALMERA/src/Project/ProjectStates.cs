namespace Quamelor.ArchDALMERA.Project
{
	/// <summary>
	/// The project-wide load states that components wait on. ProjectIsSetUp comes first: it is the
	/// default value, the one the Database component waits on.
	/// </summary>
	public enum ProjectStates
	{
		ProjectIsSetUp,
		DatabaseLoaded,
		ConnectionsLoaded,
		ConnectionsLocked,
		ModelsSetUp,
		LayersSetUp,
		ModulesSetUp,
		PreviewDataMayBeLoaded,
		PreviewMayBeDisplayed,
		FullDataMayBeLoaded,
		BundleLoaded
	}
}
