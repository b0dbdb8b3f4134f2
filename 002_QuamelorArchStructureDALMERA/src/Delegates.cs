/*
 * Callback signatures that hand over microsite metadata or a new project id.
 */
using Quamelor.BaseDALMERA.Data;

namespace Quamelor.ArchStructureDALMERA
{
    public delegate void SetMicrositeMetadata( MicrositeMetadata metadata );
    public delegate void SetProjectId( Id<ProjectId> newId );
}
