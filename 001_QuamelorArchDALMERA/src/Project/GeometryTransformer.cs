using UnityEngine;

using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data.Geometry;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// Wraps one child transform under Parent that represents a given TransformSpace; the child is
    /// rebuilt from linked data.
    /// </summary>
    public class GeometryTransformer
    {
        /// <summary>
        /// The transform that the wanted transform is parented under
        /// </summary>
        private Transform Parent;
        /// <summary>
        /// The actual transform
        /// </summary>
        private Transform Transformed;

        /// <summary>
        /// The type of transform space this class holds
        /// </summary>
        private TransformSpace Space;

        /// <summary>
        /// Getter for Parent transform
        /// </summary>
        /// <returns></returns>
        public Transform GetParent() { return Parent; }
        /// <summary>
        /// Getter for the actual transform
        /// </summary>
        /// <returns></returns>
        public Transform GetTransform() { return Transformed; }


        /// <summary>
        /// Set this transformer up
        /// </summary>
        /// <param name="space"></param>
        /// <param name="parent"></param>
        public void SetUp(TransformSpace space, Transform parent)
        {
            // Space is stored before the child is created because it gives the child its name.
            Space = space;
            Parent = parent;

            // Each SetUp call creates a new child object; calling it again leaves the earlier
            // child in place.
            GameObject transformed = new GameObject(Space.ToString());
            Transformed = transformed.transform;
            // worldPositionStays is false, so the child starts at Parent's local origin rather
            // than keeping a world pose.
            Transformed.SetParent(Parent, false);

            // Until this is set, Refresh does nothing, so data linked before SetUp is only applied
            // on a later LinkData.
            IsSetUp = true;
        }

        /// <summary>
        /// Refresh the saved transform values
        /// </summary>
        void Refresh()
        {
            // Both setup and data are required; data linked earlier is kept and used by the next
            // refresh.
            if (!IsSetUp || !HasData) { return; }

            // Writes the space's values from TransformData onto Transformed.
            TransformData.GetSpace(Transformed, Space);
        }



        /// <summary>
        /// Indicator that all the necessary connections have been established
        /// </summary>
        bool IsSetUp;

        /// <summary>
        /// Link the data and set up the transform
        /// This also refreshes the transforms values
        /// </summary>
        /// <param name="data"></param>
        public void LinkData(GeometryTransformData data)
        {
            // Null is accepted; HasData then turns false and Refresh skips.
            TransformData = data;
            // Data is applied immediately whenever SetUp has already run.
            Refresh();
        }

        /// <summary>
        /// Whether there is a TransformData currently linked and initialized (False = TransformData needs to be applied)
        /// </summary>
        bool HasData => TransformData != null;
        /// <summary>
        /// The current transform settings
        /// </summary>
        GeometryTransformData TransformData;
    }
}
