/*
 * Routes project links to viewer actions. Instance returns the scene's component and creates a
 * GameObject holding one if none is found. GetHasInstance only checks the cached field, without
 * searching or creating. OpenProjectLink starts the coroutine that matches the link target.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.MilaLin.World;
using Quamelor.MilaLin.UI.Edit;

namespace Quamelor.MilaLin
{
	public class AppLinkHelper : ProjectLinkHelper
	{
		//  VARIABLES
		private static AppLinkHelper _inst;

		//  PROPERTIES
		public static AppLinkHelper Instance
		{
			get
			{
				if ( !_inst )
				{
					_inst = FindObjectOfType<AppLinkHelper>();
				}
				if ( !_inst )
				{
					_inst = new GameObject(typeof(AppLinkHelper).ToString()).AddComponent<AppLinkHelper>();
				}
				return _inst;
			}
		}

		//  CONDITIONALS
		public static bool GetHasInstance()
		{
			return _inst != null;
		}


		//  RUNTIME FUNCTIONS
		override protected bool OpenProjectLink( ProjectInstance projectInstance, ProjectLink link )
		{
			DBug.Log(link, D.FUNC_NAME, D.GENERAL);

			// Targets other than these three start nothing, but the method still returns true.
			switch ( ( ProjectLinkTarget ) link.LinkTarget )
			{
				case ProjectLinkTarget.Enter:
					StartCoroutine(FreeRoamManager.Instance.OpenProject(link.ProjectId, link.ProjectVersion));
				break;

				case ProjectLinkTarget.ManufacturingService:
					StartCoroutine(ManufacturingService_UI.Instance.Open(projectInstance.GetProjectData()));
				break;

				case ProjectLinkTarget.Edit:

					DBug.Log("Edit", D.FUNC_NAME, D.GENERAL);

					// Edit opens by the id in the instance's project data, whereas Enter uses
					// link.ProjectId and version.
					StartCoroutine(EditMode.Instance.OpenProjectInEditMode(projectInstance.GetProjectData().GetId()));
				break;
			}

			return true;
		}
	}
}
