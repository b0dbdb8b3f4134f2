/*
 * Plain holder for a ProjectInstance reference, set through SetInstance or the public field; it is
 * not a Unity component.
 */
using UnityEngine;

using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;

using Transform = UnityEngine.Transform;

namespace Quamelor.ArchDALMERA.Project
{
    public class ProjectInstanceLink
    {
        public ProjectInstance Instance;
        public void SetInstance(ProjectInstance instance) { Instance = instance; }
    }
}
