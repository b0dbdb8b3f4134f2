/*
 * The version a project path addresses; None has no folder and maps to "/UNKNOWN" in ProjectPath.
 */
namespace Quamelor.ArchStructureDALMERA
{
    public enum ProjectVersionType { None, Live, Update, Approval }
}
