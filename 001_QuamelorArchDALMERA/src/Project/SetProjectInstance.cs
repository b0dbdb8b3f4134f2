/*
 * Delegate type for a callback that is handed a ProjectInstance.
 */
namespace Quamelor.ArchDALMERA.Project
{
	public delegate void SetProjectInstance(ProjectInstance instance);
}
