using UnityEngine;

namespace Google.EUDK {
  /// <summary>
  /// A static helper class for working with coordinate transformations.
  /// </summary>
  public static class CoordinateSpaceTransformations {
    /// <summary>
    /// Converts the geographic coordinates (Lat/Lon/Alt) to their geographic
    /// rotations.  If you're building out a helicopter in EUDK, you can place
    /// its cockpit using this method.
    /// </summary>
    /// <param name="latitude">Angular distance from the South Pole to North Pole</param>
    /// <param name="longitude">Angular distance from the Prime Meridian</param>
    /// <returns>A rotation with the cockpit facing North and the sky up</returns>
    public static Quaternion GetWorldspaceReferenceFrameOrientationFromGeoLocation(
        double latitude,
        double longitude) {
      // The vectors are queried at altitude 0. The frame depends only on latitude and longitude.
      Vector3d northVectorInUnityWorldSpace,
               eastVectorInUnityWorldSpace,
               skyVectorInUnityWorldSpace;
      EUDKNativeBindings.GetNorthEastSkyVectorsInUnityWorldSpaceFromGeoLocation(
          latitude, longitude, 0,
          out northVectorInUnityWorldSpace,
          out eastVectorInUnityWorldSpace,
          out skyVectorInUnityWorldSpace);

      // Why do we compute and return the Quaternion, below, instead of just
      // using Quaternion.LookRotation( northVectorInUnityWorldSpace,
      // skyVectorInUnityWorldSpace )? Well, the native library returns a
      // relatively accurate northVectorInUnityWorldSpace and a
      // skyVectorInUnityWorldSpace, but the third vector it returns
      // (eastVectorInUnityWorldSpace) is inaccurate close to the north and
      // south poles. Rather than use the invalid eastVectorInUnityWorldSpace
      // vector, we'll just create the transform matrix ourselves and use the
      // z, x, and y axes of the matrix.
      var matrixFromNESky = new Matrix4x4d {
        m00 = eastVectorInUnityWorldSpace.x,
        m10 = eastVectorInUnityWorldSpace.y,
        m20 = eastVectorInUnityWorldSpace.z,
        m30 = 0,
        m01 = skyVectorInUnityWorldSpace.x,
        m11 = skyVectorInUnityWorldSpace.y,
        m21 = skyVectorInUnityWorldSpace.z,
        m31 = 0,
        m02 = northVectorInUnityWorldSpace.x,
        m12 = northVectorInUnityWorldSpace.y,
        m22 = northVectorInUnityWorldSpace.z,
        m32 = 0,
        m03 = 0,
        m13 = 0,
        m23 = 0,
        m33 = 1
      };
      // Columns are east, sky and north, mapping to Unity's x (right), y (up) and z (forward), so
      // the rotation faces north with the sky up.
      return matrixFromNESky.GetRotation();
    }

    /// <summary>
    /// Creates a new Vector3 that represents a point in the local Unity world
    /// space from a geographic location (lat/lon/alt).
    /// </summary>
    /// <param name="latitude">Angular distance from the South Pole to North Pole</param>
    /// <param name="longitude">Angular distance from the Prime Meridian</param>
    /// <param name="altitude">Distance from Sea Level</param>
    /// <returns>A 3D position in Unity's world space</returns>
    public static Vector3d GetWorldPositionFromGeoLocation(
        double latitude, double longitude, double altitude) {
      // When the plugin is not initialized, this logs an error and quits or pauses. It still calls
      // into native code if execution continues.
      Assertions.RAssert(EUDKPlugin.PluginIsInitialized, "EUDKPlugin must be initialized.");
      return EUDKNativeBindings.GetPointInWorldSpaceFromGeoLocation(latitude, longitude, altitude);
    }

    /// <summary>
    /// Converts a Vector3 positon in Unity's world space to a geographic
    /// longitude, latitude, and altitude.
    /// </summary>
    public static void GetGeoLocationFromWorldPosition(
        Vector3d position, ref double latitude, ref double longitude, ref double altitude) {
      Assertions.RAssert(EUDKPlugin.PluginIsInitialized, "EUDKPlugin must be initialized.");
      EUDKNativeBindings.GetGeoLocationFromPointInWorldSpace(
          position, ref latitude, ref longitude, ref altitude);
    }
  }  // CoordinateSpaceTransformations
}  // namespace Google.EUDK
