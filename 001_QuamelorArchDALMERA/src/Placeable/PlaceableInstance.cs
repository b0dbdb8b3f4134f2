/*
 * Generic base for placed objects. SetUp stores the target type, the position data, the
 * placeable's data and an info lookup, and subclasses then call Build to create a Content child
 * and pose it. The target type decides which position subtype the stored position is cast to, both
 * in Build and in the typed getters. Any type other than Image or List is treated as a mesh
 * position.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.ArchDALMERA.Placeable
{
    public class PlaceableInstance<D> : MonoBehaviour where D : BasePlaceableData
    {
        public Transform RootTransform { get { return transform; } }
        public Transform ContentTransform;

        [Header("Attributes")]
        public PlacementTargetType TargetType;
        public BasePlaceablePosition PositionData;
        public D PlaceableData;

        protected bool IsSetUp = false;
        protected bool IsBuilt = false;
        protected GetInfoSignature InfoGetter;

        public virtual void SetUp(PlacementTargetType type, BasePlaceablePosition position, D data, GetInfoSignature infoGetter)
        {
            TargetType = type;
            PositionData = position;
            PlaceableData = data;
            InfoGetter = infoGetter;
            IsSetUp = true;
        }

        protected virtual void Build()
        {
            ContentTransform = (new GameObject("Content")).transform;
            ContentTransform.SetParent(RootTransform);
            // If the position's runtime type does not match the target type, these casts throw
            // InvalidCastException. List targets get the Content child but no placement.
            switch (TargetType)
            {
                default: BuildOnModel((MeshPlaceablePosition)PositionData); break;
                case PlacementTargetType.Image: BuildOnImage((ImagePlaceablePosition)PositionData); break;
                case PlacementTargetType.List: break;
            }
            IsBuilt = true;
        }

        protected virtual void BuildOnModel(MeshPlaceablePosition position)
        {
            position.RootTransform.ApplyToTransform(RootTransform);
            position.ContentTransform.ApplyToTransform(ContentTransform);
        }
        protected virtual void BuildOnImage(ImagePlaceablePosition position)
        {
        }

        public virtual void Destroy()
        {
            Destroy(gameObject);
        }

        public InfoData GetInfo()
        {
            // In the case of Previews, the InfoGetter is null since there is no actual info source.
            if (InfoGetter == null)
            {
                return null;
            }
            // A data info reference that reports itself invalid also yields null instead of
            // calling the getter.
            if(PlaceableData.Info.IsValid == false)
            {
                return null;
            }
            return InfoGetter(PlaceableData.Info);
        }

        public MeshPlaceablePosition GetPosition_Mesh()
        {
            // Mirrors Build: every target type except Image and List counts as a mesh position,
            // and the other two log and return null.
            switch (TargetType)
            {
                default: return (MeshPlaceablePosition)PositionData;
                case PlacementTargetType.Image: break;
                case PlacementTargetType.List: break;
            }
            DBug.Log("This position is not of the demanded type!");
            return null;
        }

        public ImagePlaceablePosition GetPosition_Image()
        {
            switch (TargetType)
            {
                default: break;
                case PlacementTargetType.Image: return (ImagePlaceablePosition)PositionData;
            }
            DBug.Log("This position is not of the demanded type!");
            return null;
        }

        public ListPlaceablePosition GetPosition_List()
        {
            DBug.NOT_YET_IMPLEMENTED();
            return null;
        }
    }
}
