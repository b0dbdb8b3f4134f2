/*
 * Project component that, after the database loads, exposes the geographic transform for the
 * project. Applying data takes GeoData from the database's project dataslot when one exists, and
 * otherwise the GeoLocation stored in the project metadata. OnClear resets the value to null,
 * which GetTransformData also returns before the first apply.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using System.Collections;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class GeoTransformer : ProjectComponent
    {
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.DatabaseLoaded};

        public bool MapEnabledGoogle = false;

        GeoTransformData TransformData;

        public GeoTransformData GetTransformData() { return TransformData; }
        
        protected override void OnSetUp(BaseController controller) { base.OnSetUp(controller); }
        protected override void OnBuild(BaseController controller) { }
        protected override void OnRemove() { }
        protected override void OnClear() 
        {
            TransformData = null;
        }
        protected override void OnGatherData() { }
        public override IEnumerator OnApplyData()
        {
            TransformData = ScriptableObject.CreateInstance<GeoTransformData>();
            
            // Reads the project database, hence the DatabaseLoaded requirement.
            var overrideDataslot = ProjectController.GetProjectDatabase().ProjectDataslot;
            if (overrideDataslot == null) { TransformData = ProjectController.ProjectInstance.GetProjectData().GeoLocation; }
            else { TransformData = overrideDataslot.GeoData; }           
            yield break;
        }
        protected override void OnSaveData() { }
    }
}
