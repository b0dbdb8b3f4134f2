/*
 * Where a link leads; ProjectLink.LinkTarget stores it as a number: Enter 0, ManufacturingService
 * 1, Edit 2.
 */
namespace Quamelor.ArchStructureDALMERA
{
    public enum ProjectLinkTarget
    {
        Enter,
        ManufacturingService,
        Edit
    }
}
