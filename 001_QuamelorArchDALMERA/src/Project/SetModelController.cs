/*
 * Delegate type for a callback that is handed a ModelController.
 */
namespace Quamelor.ArchDALMERA.Project
{
	public delegate void SetModelController(ModelController controller);
}
