/*
 * Settings asset for building a placement matrix at a point on a surface. The rotation starts from
 * one that aligns the object's up axis with the surface normal, optional random spins are applied
 * in that local frame, and per-axis random scale factors are multiplied together.
 */
using UnityEngine;

namespace Quamelor.ArchDALMERA.Placeable
{
    public class PlacementInstructions : ScriptableObject
    {
    #region Variables
    #region Attributes | Rotation

        [Header("Attributes | Rotation")]
        public bool RotationRandom = false;
        public bool RotationRandomY = false;
        public bool RotateAlwaysUp = false;
    #endregion 

    #region Attributes | Scale

        [Header("Attributes | Scale")]

        public float ScaleRandomnessXYZ = 0.0f;
        public float ScaleRandomnessXZ = 0.0f;
        public float ScaleRandomnessX = 0.0f;
        public float ScaleRandomnessY = 0.0f;
        public float ScaleRandomnessZ = 0.0f;
    #endregion 
    #endregion 

        #region Rotation
        private Quaternion GetUpRotation(Vector3 parentNormal)
        {
            if (RotateAlwaysUp)
            {
                return Quaternion.identity;
            }
            // LookRotation points local forward along the normal, and the extra 90° about X first
            // turns local up onto forward, so the object's up ends up along the normal. For a wall
            // normal of (0,0,-1), the object's up faces -Z.
            return Quaternion.LookRotation(parentNormal) * Quaternion.Euler(90, 0, 0);
        }

        private Quaternion GetRandomRotation(Quaternion upRotation, bool useSpecificRot, float specificRot = 0.0f)
        {
            Quaternion finalRotation = upRotation;
            // A full random rotation takes precedence over the Y-only option. Multiplying on the
            // right spins about the object's own axes, so a Y spin turns it around the surface
            // normal.
            if (RotationRandom)
            {
                finalRotation *= Quaternion.Euler(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f));
            }
            else if (RotationRandomY)
            {
                finalRotation *= Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0);
            }
            return finalRotation;
        }
        #endregion
        #region Scale
        private Vector3 GetRandomScale()
        {
            Vector3 finalScale = Vector3.one;
            // Each factor is uniform in [1 - r, 1 + r]; X and Z share the XZ factor and Y does
            // not. Example: XYZ 0.1 with all others 0 scales every axis by one shared factor
            // between 0.9 and 1.1.
            float xyz = Random.Range(1 - ScaleRandomnessXYZ, 1 + ScaleRandomnessXYZ);
            float xz = Random.Range(1 - ScaleRandomnessXZ, 1 + ScaleRandomnessXZ);
            float x = Random.Range(1 - ScaleRandomnessX, 1 + ScaleRandomnessX);
            float y = Random.Range(1 - ScaleRandomnessY, 1 + ScaleRandomnessY);
            float z = Random.Range(1 - ScaleRandomnessZ, 1 + ScaleRandomnessZ);
            finalScale.x = 1.0f * xyz * xz * x;
            finalScale.y = 1.0f * xyz * y;
            finalScale.z = 1.0f * xyz * xz * z;
            return finalScale;
        }
        #endregion

        public Matrix4x4 GetPlacementMatrix(Vector3 position, Vector3 parentNormal)
        {
            Quaternion rotation = GetRandomRotation(GetUpRotation(parentNormal), false);
            Vector3 scale = GetRandomScale();
            return Matrix4x4.TRS(position, rotation, scale);
        }

        public void SetRotationY(float rotation, ref Matrix4x4 modifiedMatrix)
        {
            // Adds a spin about the matrix's local Y while keeping its translation (column 3) and
            // lossy scale.
            Quaternion upRot = modifiedMatrix.rotation;
            upRot *= Quaternion.Euler(0, rotation, 0);
            modifiedMatrix.SetTRS(modifiedMatrix.GetColumn(3), upRot, modifiedMatrix.lossyScale);
        }
    }
}
