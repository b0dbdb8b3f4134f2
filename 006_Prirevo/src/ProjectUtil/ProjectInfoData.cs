/*
 * Turns project metadata into an InfoData ScriptableObject for display. FromProjectMetadata copies
 * the id, name, description, facts and tags, and starts the slideshow images loading.
 * AddLinksToInfo adds navigation links chosen from the logged-in account and from ProjectCache and
 * ProjectIndex checks. The slideshow loads in a coroutine on the caller's MonoBehaviour, so the
 * InfoData is returned before its images are ready.
 */
using Prirevo.AccountUtil;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
using Quamelor.ArchStructureDALMERA;

namespace Prirevo.ProjectUtil
{
    public class ProjectInfoData : InfoData
    {
        /// <summary>
        /// All project links reuse one ProjectLink, and each link's Address is taken from
        /// ToString() when that link is made. Upload and edit keep whichever ProjectVersion the
        /// last earlier branch set, or None if none ran. For example, with only approval access,
        /// Upload is the Approval version with target 1.
        /// </summary>
        protected static void AddLinksToInfo(InfoData info, IProjectMetadata projectMetadata, ProjectInfoLinkSelection linkSelection)
        {
            AccountData account = Account.GetLoggedInAccountDetails();
            // Ownership is decided by comparing the logged-in account id with the project's owner
            // id.
            bool isOwner = account.GetId() == projectMetadata.GetOwnerId();
            bool isAdmin = account.GetIsAdmin(false);
            ProjectLink startLink = new ProjectLink(projectMetadata.GetId(), ProjectVersionType.None, ProjectLinkType.Project, 0L);
            // With any other selection, none of the project links are added and only the website
            // link below can appear.
            if (linkSelection == ProjectInfoLinkSelection.All)
            {
                if (ProjectCache.Instance.GetHasLiveVersion(projectMetadata.GetId()))
                {
                    startLink.LinkTarget = 0L;
                    startLink.ProjectVersion = ProjectVersionType.Live;
                    LinkData startStateLink = ScriptableObject.CreateInstance<LinkData>();
                    startStateLink.Category = "Projekt";
                    startStateLink.Label = "Betreten";
                    startStateLink.Address = startLink.ToString();
                    info.Links.Add(startStateLink);
                }

                if (ProjectIndex.Instance.GetUserCanAccessProjectUpdate(projectMetadata))
                {
                    startLink.LinkTarget = 0L;
                    startLink.ProjectVersion = ProjectVersionType.Update;
                    LinkData updateStateLink = ScriptableObject.CreateInstance<LinkData>();
                    updateStateLink.Category = "Projekt";
                    updateStateLink.Label = "Update prüfen";
                    updateStateLink.Address = startLink.ToString();
                    info.Links.Add(updateStateLink);
                }

                if (ProjectIndex.Instance.GetUserCanAccessProjectApproval(projectMetadata))
                {
                    startLink.LinkTarget = 0L;
                    startLink.ProjectVersion = ProjectVersionType.Approval;
                    LinkData startApprovalLink = ScriptableObject.CreateInstance<LinkData>();
                    startApprovalLink.Category = "Projekt";
                    startApprovalLink.Label = "Bewilligung öffnen";
                    startApprovalLink.Address = startLink.ToString();
                    info.Links.Add(startApprovalLink);
                }

                if (isOwner || isAdmin)
                {
                    startLink.LinkTarget = 1L;
                    LinkData uploadLink = ScriptableObject.CreateInstance<LinkData>();
                    uploadLink.Category = "Projekt";
                    uploadLink.Label = "Upload";
                    uploadLink.Address = startLink.ToString();
                    info.Links.Add(uploadLink);
                }

                if (isAdmin)
                {
                    startLink.LinkTarget = 2L;
                    LinkData editLink = ScriptableObject.CreateInstance<LinkData>();
                    editLink.Category = "Projekt";
                    editLink.Label = "Editieren";
                    editLink.Address = startLink.ToString();
                    info.Links.Add(editLink);
                }
            }

            // The website link is added whatever the selection, and the raw URL serves as both
            // label and address.
            string projectWebsite = projectMetadata.GetWebsite();
            if (!string.IsNullOrEmpty(projectWebsite))
            {
                LinkData weblink = ScriptableObject.CreateInstance<LinkData>();
                weblink.Category = "Webseite";
                weblink.Label = projectWebsite;
                weblink.Address = projectWebsite;
                info.Links.Add(weblink);
            }
        }
        public static InfoData FromProjectMetadata(MonoBehaviour worldContextObject, IProjectMetadata projectMetadata, string pathRoot, ProjectInfoLinkSelection linkSelection = ProjectInfoLinkSelection.All)
        {
            DBug.Log("", "Prirevo.ProjectUtil.ProjectInfoData::FromProjectMetadata", VerbosityLevel.DEVELOPMENTSTEPS);
            InfoData result = ScriptableObject.CreateInstance<InfoData>();
            result.Id = new Id<InfoId>(projectMetadata.GetId());
            result.DisplayName = projectMetadata.GetName();
            string[] slideShowPaths = projectMetadata.GetPathsImages();
            // Each path is plain string concatenation with no separator added. For example, "img/"
            // and "a.png" give "img/a.png". The array from GetPathsImages is rewritten in place.
            for (int i = 0; i < slideShowPaths.Length; i++)
            {
                slideShowPaths[i] = pathRoot + slideShowPaths[i];
            }
            // The coroutine runs on worldContextObject and stops if that object is destroyed or
            // deactivated.
            worldContextObject.StartCoroutine(result.GetSlideShow().Load(worldContextObject, slideShowPaths));
            result.Description = projectMetadata.GetDescription();
            AddLinksToInfo(result, projectMetadata, linkSelection);
            result.Facts = projectMetadata.GetFacts();
            result.Tags = projectMetadata.GetTags();
            return result;
        }
    }
}
