/*
 * Owns the project's ProjectDatabase. Applying data loads it from the model database files under
 * the project's local root, logs whether anything was loaded, and then advances the state machine
 * to DatabaseLoaded, which Connections and GeoTransformer list as a requirement. Save serializes
 * the current database as pretty text into the cache, under a path built from the project id and
 * version. OnClear drops the reference.
 */
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.ArchDALMERA.Resource;
using Quamelor.ArchDALMERA.Resource.Feature;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Painter;
using System.Collections;
using System.IO;

namespace Quamelor.ArchDALMERA.Project
{
    public class Database : ProjectComponent
    {
        /// <summary>
        /// A one-element array holding the enum's default value, unlike the named states that other
        /// components require.
        /// </summary>
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[1];

        ProjectDatabase ProjectDatabase;

        public ProjectDatabase GetData() { return ProjectDatabase; }
        /// <summary>
        /// Returns the field by reference, so a caller can replace the database object itself and
        /// not just edit it.
        /// </summary>
        public ref ProjectDatabase AccessData() { return ref ProjectDatabase; }

        IEnumerator LoadProjectData()
        {
            ProjectDatabase = ModelDatabaseConverter.LoadFromModelDatabase(ProjectController.ProjectInstance.GetPathLocalRoot(), ProjectController.ProjectInstance.GetProjectData());
            DBug.Log("Loaded Data: " + (ProjectDatabase != null), "Quamelor.ArchDALMERA.Project.Database::LoadProjectData", VerbosityLevel.MORE_INFORMATION);

            // Reached whether or not the loader returned a database.
            yield return StartCoroutine(ProjectController.ProjectInstance.ComponentStateMachine.SetState(ProjectStates.DatabaseLoaded, true));
        }
        public void Save()
        {
            ProjectInstanceMetadata instanceMetadata = ProjectController.ProjectInstance.GetProjectData();
            var filePath = PathsLocal.GetCACHE() + ProjectPath.GetProjectDatabase(instanceMetadata.Id.ToString(), instanceMetadata.Version);
            // File.WriteAllText does not create folders, so the cache directory is ensured first.
            FileHelper.EnsureDirectoryExists(Path.GetDirectoryName(filePath));
            // Needs a loaded database; after OnClear the field is null.
            File.WriteAllText(filePath, ProjectDatabase.ToString_Pretty());
        }


        ///////// COMPONENT METHODS
        protected override void OnSetUp(BaseController controller) { base.OnSetUp(controller); }
        protected override void OnBuild(BaseController controller) { }
        protected override void OnRemove() { }
        protected override void OnClear()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.Database::OnClear", VerbosityLevel.MORE_INFORMATION);
            ProjectDatabase = null;
        }
        protected override void OnGatherData() { }
        public override IEnumerator OnApplyData()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.Database.OnApplyData", VerbosityLevel.MAXIMUM_INFORMATION);
            yield return StartCoroutine(LoadProjectData());
        }
        protected override void OnSaveData() { }
    }
}
