using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data.Geometry;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// A controller that provides access to a LayerController's Transform, in the coordinate system of Scene or relative to its parent ModelNode
    /// </summary>
    public class LayerTransformer : LayerComponent, IControllerTransformer
    {
        /// <summary>
        /// Loading waits for ModelsSetUp, because the parent model's transform data is read in
        /// OnApplyData.
        /// </summary>
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.ModelsSetUp };


        /// <summary>
        /// View of the tranform within World Space
        /// </summary>
        public GeometryTransformer WorldSpace = new GeometryTransformer();
        /// <summary>
        /// View of the tranform within Layer's Parent Model's Space
        /// </summary>
        public GeometryTransformer GeometrySpace = new GeometryTransformer();

        /// <summary>
        /// Return the transform
        /// </summary>
        public Transform GetWorldTransform() { return WorldSpace.GetTransform(); }



#region Refresh Data

        /// <summary>
        /// Copy the required values
        /// </summary>
        void Refresh()
        {
        }



        /// <summary>
        /// Link to a new data set and refresh accordingly
        /// </summary>
        void LinkData(GeometryTransformData data)
        {
            // Both views share the same data object and apply it for their own space.
            WorldSpace.LinkData(data);
            GeometrySpace.LinkData(data);
        }

        #endregion //Refresh Data



#region Component Virtual Functions
        /// <summary>
        /// Only base setup runs here; the transform children are created in OnBuild.
        /// </summary>
        protected override void OnSetUp(BaseController controller)
        {
            base.OnSetUp(controller);
        }



        /// <summary>
        /// Both views hang under this layer's scene transform, each as its own named child.
        /// </summary>
        protected override void OnBuild(BaseController controller)
        {
            // The world view has to exist before data is linked, or LinkData stores the data
            // without applying it.
            WorldSpace.SetUp(TransformSpace.World, controller.GetSceneTransform());
            GeometrySpace.SetUp(TransformSpace.Model, controller.GetSceneTransform());
        }



        /// <summary>
        /// Nothing to release here; the child objects are destroyed together with the controller's
        /// scene transform.
        /// </summary>
        protected override void OnRemove()
        {
        }



        /// <summary>
        /// The data is reset to a default instance rather than null, so both views keep a usable
        /// transform.
        /// </summary>
        protected override void OnClear()
        {
            //Apply the default data
            LinkData(ScriptableObject.CreateInstance<GeometryTransformData>());
        }



        /// <summary>
        /// The transformation itself is the data, so there is nothing to gather.
        /// </summary>
        protected override void OnGatherData()
        {
            //Nothing to do here, the transformation is the data
        }


        /// <summary>
        /// Runs only after ModelsSetUp is set, so the parent model's data is already present.
        /// </summary>
        public override IEnumerator OnApplyData()
        {
            // Logged at Detail level for tracing the load order.
            DBug.Log("", "Quamelor.ArchDALMERA.Project.LayerTransformer::OnApplyData", VerbosityLevel.Detail, false);

            //Finish if no layer is active
            if (LayerController.ParentModelController == null) { yield break; }

            //Apply the wanted parent model's transform data to this layer
            LinkData(LayerController.ParentModelController.Data.TransformData);

            // Finishes in a single step; nothing here waits on a frame.
            yield break;
        }



        /// <summary>
        /// The layer transform is never saved back here.
        /// </summary>
        protected override void OnSaveData()
        {
        }
#endregion //Component Virtual Functions

    }
}
