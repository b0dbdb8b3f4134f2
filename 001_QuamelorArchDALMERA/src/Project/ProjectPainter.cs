/*
 * Sets up material painting for a project. OnBuild creates a PainterObject holding a
 * MaterialAssigner and a MaterialSelector wired to each other. OnApplyData collects global,
 * feature and user materials and loads the project's stored material assignments into the
 * assigner. Meshes are then added to or removed from painting through AddRemoveMesh. OnApplyData
 * reads the user materials from the Bundle, and BundleLoaded is listed as the component's possible
 * requirement.
 */
using UnityEngine;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Painter;
using System.Collections;
using Quamelor.ArchDALMERA.Resource.Feature;

namespace Quamelor.ArchDALMERA.Project
{
    public class ProjectPainter : ProjectComponent
    {
        protected MaterialAssigner Assigner;
        protected MaterialSelector Selector;

        protected override ProjectStates[] PossibleRequirements
        {
            get
            {
                return new ProjectStates[] {
					ProjectStates.BundleLoaded,
				};
            }
        }

        private MaterialLibraryCollection Materials;

        public MaterialAssigner GetAssigner() { return Assigner; }

        public MaterialSelector GetSelector() { return Selector; }

        /// <summary>
        /// Needs OnBuild to have created Assigner first. doAdd true adds the mesh; false removes
        /// it.
        /// </summary>
        public void AddRemoveMesh(bool doAdd, GameObject mesh)
        {
            DBug.Log("", VerbosityLevel.DEVELOPMENT);

            if(doAdd)
                Assigner.AddPaintedObject(mesh);
            else
                Assigner.RemovePaintedObject(mesh);
        }

        protected override void OnSetUp(BaseController controller)
        {
            base.OnSetUp(controller);
        }

        protected override void OnBuild(BaseController controller)
        {
            GameObject assignerObject = new GameObject("PainterObject");

            Assigner = assignerObject.AddComponent<MaterialAssigner>();
            Selector = assignerObject.AddComponent<MaterialSelector>();

            // The assigner and the selector each hold a link to the other.
            Assigner.Connect(Selector);
            Selector.Connect(Assigner);

            // Parenting with worldPositionStays false keeps the object's local transform under the
            // management object.
            assignerObject.transform.SetParent(controller.GetManagementObject().transform, false);
        }

        protected override void OnRemove()
        {
        }

        protected override void OnClear()
        {
        }

        protected override void OnGatherData()
        {

        }

        public override IEnumerator OnApplyData()
        {
            DBug.Log("", VerbosityLevel.DEVELOPMENT);

            // A new collection is built on each apply, replacing the previous one.
            Materials = new MaterialLibraryCollection();

            // Global materials
            Materials.AddCollection(GlobalMaterials.Instance.Materials);

            // Feature materials
            Materials.AddLibrary(new EditableMaterialLibrary(FeatureLibrary.Instance.GetMaterials(), null));

            // User materials
            Materials.AddLibrary(new EditableMaterialLibrary(ProjectController.Bundle.GetUserMaterials(), null));


            // The stored assignments are resolved against this collection, so it must be fully
            // filled before this call.
            List<MaterialAssignment> assignments = MaterialAssignment.StringDictionaryToAssignments(ProjectController.GetProjectDatabase().ProjectDataslot.MaterialAssignments, Materials);

            // The assigner starts with no painted objects; meshes are added afterwards through
            // AddRemoveMesh.
            Assigner.SetUp(new List<GameObject>(), assignments, Materials);

            yield break;
        }

        protected override void OnSaveData()
        {
        }
    }
}
