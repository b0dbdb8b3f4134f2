/*
 * The kind of item a ProjectLink points at; None is the default value.
 */
namespace Quamelor.ArchStructureDALMERA
{
	public enum ProjectLinkType
	{
        None,
		Project,
		Model,
		Image,
		Layer
	}	
}
