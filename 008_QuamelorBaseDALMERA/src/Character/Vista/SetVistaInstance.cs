/*
 * Callback type for listeners that are told of a vista being entered or left.
 */
namespace Quamelor.BaseDALMERA.Character.Vista
{
	public delegate void SetVistaInstance( IVistaInstance vista );
}
