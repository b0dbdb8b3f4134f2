/*
 * The kind of microsite; none comes first, so an unset field reads none.
 */
namespace Quamelor.ArchStructureDALMERA
{
    public enum MicrositeType { none, floorPlanner, virtualShowroom }
}
