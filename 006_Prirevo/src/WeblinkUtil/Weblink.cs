/*
 * Opens account web pages to create a project or to show an existing one by id, through
 * Account.OpenAccountLink; the checkout link opens the same project page.
 */
using System.Collections;

using Quamelor.BaseDALMERA.Data;

using Prirevo.AccountUtil;

using Quamelor.ArchStructureDALMERA;

namespace Prirevo.WeblinkUtil
{
	public class Weblink
	{
		public static IEnumerator CreateProject()
		{
            return Account.OpenAccountLink("/projects/new", null);
        }

        public static IEnumerator OpenProject(Id<ProjectId> projectId)
        {
            return Account.OpenAccountLink("/projects/" + projectId.ToString(), null);
        }

        public static IEnumerator OpenCheckout(Id<ProjectId> projectId)
        {
            return OpenProject(projectId);
        }
    }
}
