/*
 * Turns link strings into actions on a spawned project. The Instance property returns an existing
 * helper in the scene, or creates one on a new GameObject. OpenLink(string) parses the string when
 * ProjectLink.IsValid accepts it and otherwise passes it to the base helper. OpenLink(ProjectLink)
 * finds the project by id and version and then dispatches on the link type. Project links focus
 * the project, and Model links enter the target model.
 */
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class ProjectLinkHelper : BaseLinkHelper
    {
        static ProjectLinkHelper _inst;

        // Singleton partial implementation
        public static ProjectLinkHelper Instance
        {
            get
            {
                // Unity's bool conversion is false for a destroyed object, so a destroyed helper
                // is looked up or created again.
                if (!_inst)
                    _inst = FindObjectOfType<ProjectLinkHelper>();

                if (!_inst)
                    _inst = new GameObject(typeof(ProjectLinkHelper).ToString()).AddComponent<ProjectLinkHelper>();

                return _inst;
            }
        }

        protected virtual bool OpenProjectLink(ProjectInstance projectInstance, ProjectLink link)
        {
            DBug.Log(link, "Quamelor.ArchDALMERA.Project.ProjectLinkHelper::OpenLink", VerbosityLevel.VerboseLog, false);

            ProjectFocus.Instance.FocusProject(projectInstance, false);

            return true;
        }
        protected bool OpenModelLink(ProjectInstance projectInstance, ProjectLink link)
        {
            // LinkTarget is used as the connection id of the model controller; when no controller
            // matches, the link fails.
            ModelController controller = projectInstance.GetModelController(new Id<ConnectionId>(link.LinkTarget));

            if (controller == null)
                return false;

            // The enter coroutine runs on this helper, so true is returned once it has started,
            // not once the model has been entered.
            StartCoroutine(projectInstance.GetProjectController().ModelToggler.EnterModel(controller));

            return true;
        }

        public override bool OpenLink(string link)
        {
            DBug.Log(link, "Quamelor.ArchDALMERA.Project.ProjectLinkHelper::OpenLink", VerbosityLevel.VerboseLog, false);

            if (ProjectLink.IsValid(link))
            {
                return OpenLink(ProjectLink.FromString(link));
            }

            DBug.Log("Link not recognized", "Quamelor.ArchDALMERA.Project.ProjectLinkHelper::OpenLink", VerbosityLevel.VerboseLog, false);
            // Strings that are not project links go to the base helper's OpenLink.
            return base.OpenLink(link);
        }

        public virtual bool OpenLink(ProjectLink link)
        {
            DBug.Log(link.ToJSON().ToString(), "Quamelor.ArchDALMERA.Project.ProjectLinkHelper::OpenLink", VerbosityLevel.VerboseLog, false);

            ProjectInstance projectInstance = ProjectSpawner.FindProject(link.ProjectId, link.ProjectVersion);

            if (projectInstance == null)
            {
                DBug.Log("ProjectInstance not found: " + link.ProjectId, "Quamelor.ArchDALMERA.Project.ProjectLinkHelper::OpenLink", VerbosityLevel.ErrorLog, false);
                // A project that cannot be found is the only case in this method that returns
                // false directly.
                return false;
            }

            // Layer links and unknown link types only log and then return true at the end. Only a
            // missing project or a missing model controller yields false.
            switch (link.LinkType)
            {
                case ProjectLinkType.Project:
                    return OpenProjectLink(projectInstance, link);
                case ProjectLinkType.Model:
                    return OpenModelLink(projectInstance, link);
                case ProjectLinkType.Layer:
                    DBug.NOT_YET_IMPLEMENTED();
                    break;

                default:
                    DBug.Log("ProjectLink type not supported: " + link, "Quamelor.ArchDALMERA.Project.ProjectLinkHelper::OpenLink", VerbosityLevel.WarningLog, false);
                    break;
            }

            return true;
        }
    }
}
