namespace Quamelor.ArchDALMERA.Project
{
	/// <summary>
	/// How far a project is loaded; each level includes the ones before it.
	/// </summary>
	public enum ProjectDataAccessLevel
	{
		Metadata,
		Connections,
		Database,
		Preview,
		Full
	}
}
