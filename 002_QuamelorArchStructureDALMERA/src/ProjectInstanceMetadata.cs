/*
 * A plain data holder for one project, filled through its public fields and read through the
 * IProjectMetadata getters. The getters return the stored fields themselves, so the lists and
 * array they hand back are this object's own, and edits made through them change it. Version
 * selects which copy ProjectPath and ToProjectLink address.
 */
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using UnityEngine;

namespace Quamelor.ArchStructureDALMERA
{
	public class ProjectInstanceMetadata : IProjectMetadata
	{
		/// <summary>
		/// The unique id of the project.
		/// </summary>
		public Id<ProjectId> Id = Id<ProjectId>.Empty;


		public ProjectLifecycleStatus LifecycleStatus;
		public ProjectVersionType Version;


        public string Name;

		public string Description;

		public List<string> Tags = new List<string>();

		public List<FactData> Facts = new List<FactData>();

		public GeoTransformData GeoLocation;

        public string Website;
		
		public string[] PathsImages = new string[ 0 ];
		protected Texture2D[] Images;

		public Id<AccountId> OwnerId = Id<AccountId>.Empty;


        #region IProjectMetadata
        public Id<ProjectId> GetId()
        {
            return Id;
        }
        public ProjectLifecycleStatus GetLifecycleStatus()
        {
            return LifecycleStatus;
        }
        public bool GetHasVersion_Approval()
        {
            // This is the same test as ProjectEnumHelper.GetVersionIsAvaillable_Approval; an unset
            // status reads Unknown and gives false.
            return LifecycleStatus == ProjectLifecycleStatus.APPROVAL
                || LifecycleStatus == ProjectLifecycleStatus.APPROVED;
        }
        public string GetName()
        {
            return Name;
        }
        public string GetDescription()
        {
            return Description;
        }
        public List<FactData> GetFacts()
        {
            return Facts;
        }
        public string GetWebsite()
        {
            return Website;
        }
        public List<string> GetTags()
        {
            return Tags;
        }
        public string[] GetPathsImages()
        {
            return PathsImages;
        }
        public Id<AccountId> GetOwnerId()
        {
            return OwnerId;
        }
        #endregion IProjectMetadata


        public string GetIdentity()
        {
            // If Name is "Hall" and Id prints as 42, this returns "Hall (42)".
            return Name + " (" + Id + ")";
        }

        public ProjectLink ToProjectLink( ProjectLinkTarget target = ProjectLinkTarget.Enter )
        {
            // The target is stored as its enum number, so Edit becomes 2 and Enter becomes 0. The
            // link type is always Project, and the version is this object's Version field.
            return new ProjectLink( GetId(), Version, ProjectLinkType.Project, ( long ) target );
        }
    }
}
