/*
 * Holds two GeometryTransformers, one in world space and one in geometry space. Both are set up on
 * the controller's scene transform at build time and both are linked to the same
 * GeometryTransformData. On apply, it takes the transform data of the model controller named by
 * the project's preview source. It falls back to a fresh default data asset when that connection
 * is invalid or has no model controller. Clearing also links a fresh asset. Its requirement is
 * ModelsSetUp.
 */
using UnityEngine;
using System.Collections;
using Quamelor.BaseDALMERA.Data.Databasing;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.ArchDALMERA.Project
{
    public class ProjectTransformer : ProjectComponent, IControllerTransformer
    {
        public GeometryTransformer WorldSpace      = new GeometryTransformer();
        public GeometryTransformer GeometrySpace   = new GeometryTransformer();

        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.ModelsSetUp };

        public Transform GetWorldTransform() {
            return WorldSpace.GetTransform();
        }

        /// <summary>
        /// Both spaces always receive the same data object, so they stay in step.
        /// </summary>
        private void LinkData(GeometryTransformData data) {
            WorldSpace   .LinkData(data);
            GeometrySpace.LinkData(data);
        }

        protected override void OnBuild(BaseController controller) {
            // Both spaces are attached to the same scene transform and differ only in their
            // TransformSpace.
            WorldSpace   .SetUp(TransformSpace.World,    controller.GetSceneTransform());
            GeometrySpace.SetUp(TransformSpace.Geometry, controller.GetSceneTransform());
        }
        protected override void OnRemove() {
        }
        protected override void OnClear() {
            // A new default data asset replaces whatever was linked, so both spaces drop the
            // previous model's transform.
            LinkData(ScriptableObject.CreateInstance<GeometryTransformData>());
        }
        protected override void OnGatherData() {
        }
        public override IEnumerator OnApplyData() {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.ModelTransformer::OnApplyData");
            Id<ConnectionId> modelDataConnection = ProjectController.GetProjectDatabase().ProjectDataslot.PreviewData.SourceTransformModel;
            GeometryTransformData appliedTransform;
            // Both checks are needed because a valid id may still name no model controller;
            // GetModelController is reached only when both pass.
            if (modelDataConnection.IsValid && ProjectController.ProjectInstance.GetHasModelController(modelDataConnection)) {
                DBug.Log(modelDataConnection.ToString(), "Quamelor.ArchDALMERA.Project.ModelTransformer::OnApplyData");
                appliedTransform = ProjectController.ProjectInstance.GetModelController(modelDataConnection).Data.TransformData;
            }
            else {
                // Fallback when no source model is available, so LinkData always receives an
                // object.
                appliedTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
            }
            LinkData(appliedTransform);

            yield break;
        }
        protected override void OnSaveData() {
        }
    }
}
