using UnityEngine;
using System.Runtime.InteropServices;

namespace Google.EUDK {
  /// <summary>
  /// Managed wrappers around the native globe plugin. Start space and Unity world space differ only
  /// by the sign of z.
  /// </summary>
  internal static class EUDKNativeBindings {
    #region Native Structs

    // Describes a position in globe coordinates.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GeoLocation {
      // Measured in degrees north or south on a geoid that's described in native code.
      public double _LatitudeDegrees;
      // Measured in degrees east or west on a geoid that's described in native code.
      public double _LongitudeDegrees;
      // Measured in meters above the geoid described in native code.
      public double _AltitudeMeters;
    }

    // Describes a point in Cartesian space. Depending on context, that space may
    // be the globe space, the start space, or the head space.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct Point3d {
      // The distance along the globe or space's x axis from its origin.
      public double _X;

      // The distance along the globe or space's y axis from its origin.
      public double _Y;

      // The distance along the globe or space's z axis from its origin.
      public double _Z;
    }

    // Describes the viewer's geographic location, geodetic heading, and scale.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct GeoView {
      // The viewer's geographic location, measured in degrees north, degrees
      // east, and meters, and in the coordinates of a geoid that's described in
      // native code.
      public GeoLocation _GeoLocation;

      // Before the native code lifts the viewer off the geoid, the AnchorPoint
      // contains the (x, y, z) coordinates of the geographic point that the
      // viewer is anchored to. After that point, it contains the coordinates of
      // the geographic point that is below the geometeric center of the viewer's
      // eyes. Measured in the coordinates of the start space.
      public Point3d _AnchorPointInStartSpace;

      // Measures how much the viewer is turned away from due North and is affected
      // by the viewer's surface translation relative to the geoid. Measured in
      // degrees north, east, or west.
      public double _HeadingDegrees;

      // A desired factor by which the viewer's size should be scaled relative to
      // its size when the viewer is anchored to the surface of the geoid. No
      // value smaller than 1.0 is allowed.
      public double _ViewerScale;

      // In native code, 0 represents the X axis, 1 represnets the Y axis, 2
      // represents the Z axis. This value indicates the direction that is aligned
      // with gravity.
      public int _UpDirection;
    }

    #endregion  // Native Structs

    #region Native Methods

    [DllImport(DLL_NAME)]
    internal static extern void ClearRequiredClipPlanes();

    [DllImport(DLL_NAME)]
    internal static extern double GetApproximateTerrainElevationFromMemory(
        double latitudeDegrees, double longitudeDegrees);

    [DllImport(DLL_NAME)]
    internal static extern void GetClipPlanesInEyeSpace(
        ref float nearPlane, ref float farPlane);

    /// <summary>
    /// The native side fills the matrix array, so it must hold 16 elements.
    /// </summary>
    [DllImport(DLL_NAME)]
    internal static extern void ComputeStartFromKeyholeTransform(
        ref GeoView geoView, double[] startFromKeyholeMatrix);

    [DllImport(DLL_NAME)]
    internal static extern void GetAllowedClipPlanesInHeadSpace(
        ref float nearPlane, ref float farPlane);

    [DllImport(DLL_NAME)]
    internal static extern void GetRequiredClipPlanesInHeadSpace(
        ref float nearPlane, ref float farPlane);

    [DllImport(DLL_NAME)]
    internal static extern double GetDateAndTime();

    /// <summary>
    /// The point array is passed as x, y, z in start space.
    /// </summary>
    [DllImport(DLL_NAME)]
    internal static extern void GetGeoLocationFromPointInStartSpace(
        double[] pointInStartSpace, ref double latitudeDegrees,
        ref double longitudeDegrees, ref double altitudeMeters);

    [DllImport(DLL_NAME)]
    internal static extern void GetGeoView(ref GeoView geoView);

    [DllImport(DLL_NAME)]
    internal static extern void GetPointInStartSpaceFromGeoLocation(
        double latitudeDegrees, double longitudeDegrees,
        double altitudeMeters, double[] pointInStartSpace);

    [DllImport(DLL_NAME)]
    internal static extern void GetNorthEastSkyVectorsInStartSpaceFromGeoLocation(
        double latitudeDegrees, double longitudeDegrees, double altitudeMeters,
        double[] northInStartSpace, double[] eastInStartSpace,
        double[] skyInStartSpace);

    [DllImport(DLL_NAME)]
    internal static extern System.IntPtr GetRenderEventFunc();

    /// <summary>
    /// Hands back a native pointer through traversalResultPtr. Its memory and lifetime are owned by
    /// the native side.
    /// </summary>
    [DllImport(DLL_NAME)]
    internal static extern int GetTraversalResult(
        out System.IntPtr traversalResultPtr);

    [DllImport(DLL_NAME)]
    internal static extern void OnGameObjectCreated(ref NodePath nodePath);

    [DllImport(DLL_NAME)]
    internal static extern void InitPlugin();

    [DllImport(DLL_NAME)]
    internal static extern bool IntersectWithRay(
        float[] rayOriginInStartSpace, float[] rayDirectionInStartSpace,
        ref float distanceInStartSpace, ref double latitudeDegrees,
        ref double longitudeDegrees, ref double altitudeMeters);

    [DllImport(DLL_NAME)]
    internal static extern void PrepareMultisampling();

    [DllImport(DLL_NAME)]
    internal static extern void SetAllowedClipPlanesInHeadSpace(
        float nearPlane, float farPlane);

    [DllImport(DLL_NAME)]
    internal static extern void SetDateAndTime(double seconds_since_epoch);

    [DllImport(DLL_NAME)]
    internal static extern void SetEarthLevelOfDetailBias(double lodBias);

    [DllImport(DLL_NAME)]
    internal static extern void SetGeoView(ref GeoView geoView);

    [DllImport(DLL_NAME)]
    internal static extern void SetMaxCacheSize(int maxCache);

    [DllImport(DLL_NAME)]
    internal static extern void SetMaxRenderDuration(
        float max_render_duration_seconds);

    [DllImport(DLL_NAME)]
    internal static extern void SetRenderEye(int eyeId);

    [DllImport(DLL_NAME)]
    internal static extern void SetRequiredClipPlanesInHeadSpace(
        float nearPlane, float farPlane);

    [DllImport(DLL_NAME)]
    internal static extern void SetUnityDebugOutputFunc(
        System.IntPtr functionReference);

    [DllImport(DLL_NAME)]
    internal static extern void SetUnityRockNodeRemoveCallback(
        System.IntPtr functionReference);

    [DllImport(DLL_NAME)]
    internal static extern void SetDecodeProtoInUnityEnabled(
      bool decodeProtoInUnity);

    [DllImport(DLL_NAME)]
    internal static extern void SetUnityRockMeshCallback(
      System.IntPtr functionReference);

    [DllImport(DLL_NAME)]
    internal static extern void SetUnityRockProtoCallback(
        System.IntPtr functionReference);

    /// <summary>
    /// Strings are marshalled as ANSI null-terminated strings (LPStr).
    /// </summary>
    [DllImport(DLL_NAME)]
    internal static extern void StartPlugin(
        int width, int height, float refreshRate, [MarshalAs(UnmanagedType.LPStr)] string cachePath,
        [MarshalAs(UnmanagedType.LPStr)] string khServerUrl, int khServerEpoch);

    [DllImport(DLL_NAME)]
    internal static extern void StopPlugin();

    [DllImport(DLL_NAME)]
    internal static extern void UpdateFromUnity(
        float[] startFromHeadMatrix, int windowWidth, int windowHeight,
        float[] headFromLeftEyeMatrix, float[] headFromRightEyeMatrix,
        float eyeVerticalFovInDegrees, float eyeAspectRatio);

    [DllImport(DLL_NAME)]
    internal static extern void WriteDebugMessage(
        [MarshalAs(UnmanagedType.LPStr)] string msg);

    #endregion  // Native Methods

    // Takes a geo view state and returns a Matrix4x4d that converts from
    // Geo-referenced space to Unity world space;
    internal static Matrix4x4d ComputeUnityWorldFromGlobeTransform(
        EUDKNativeBindings.GeoView geoView) {
      // The native call writes a 4x4 matrix into this array. The array is then reordered and
      // sign-flipped to change axis conventions.
      var startFromKeyholeMatrix = new double[16];
      ComputeStartFromKeyholeTransform(ref geoView, startFromKeyholeMatrix);

      // Each row negates z and permutes the axes between the globe's convention and Unity's
      // left-handed world space.
      return new Matrix4x4d(
        -startFromKeyholeMatrix[2], -startFromKeyholeMatrix[0], startFromKeyholeMatrix[1], startFromKeyholeMatrix[3],
        -startFromKeyholeMatrix[6], -startFromKeyholeMatrix[4], startFromKeyholeMatrix[5], startFromKeyholeMatrix[7],
        startFromKeyholeMatrix[10], startFromKeyholeMatrix[8], -startFromKeyholeMatrix[9], -startFromKeyholeMatrix[11],
        0, 0, 0, startFromKeyholeMatrix[15]);
    }

    internal static void GetGeoLocationFromPointInWorldSpace(
        Vector3d pointInWorldSpace, ref double latitudeDegrees,
        ref double longitudeDegrees, ref double altitudeMeters) {
      // World points have z negated to enter start space before the native conversion.
      GetGeoLocationFromPointInStartSpace(
          StartSpaceFromUnityWorldSpace(pointInWorldSpace).ToDoubleArray(),
          ref latitudeDegrees, ref longitudeDegrees, ref altitudeMeters);
    }

    internal static Vector3d GetPointInWorldSpaceFromGeoLocation(
        double latitudeDegrees, double longitudeDegrees,
        double altitudeMeters) {
      var pointInStartSpace = new double[3];
      GetPointInStartSpaceFromGeoLocation(
          latitudeDegrees, longitudeDegrees, altitudeMeters,
          pointInStartSpace);
      return UnityWorldSpaceFromStartSpace(new Vector3d(
          pointInStartSpace[0], pointInStartSpace[1],
          pointInStartSpace[2]));
    }

    internal static void GetNorthEastSkyVectorsInUnityWorldSpaceFromGeoLocation(
        double latitudeDegrees, double longitudeDegrees, double altitudeMeters,
        out Vector3d northInUnityWorldSpace,
        out Vector3d eastInUnityWorldSpace,
        out Vector3d skyInUnityWorldSpace) {
      var northInStartSpace = new double[3];
      var eastInStartSpace = new double[3];
      var skyInStartSpace = new double[3];
      GetNorthEastSkyVectorsInStartSpaceFromGeoLocation(
          latitudeDegrees, longitudeDegrees, altitudeMeters,
          northInStartSpace, eastInStartSpace, skyInStartSpace);

      // Flips z on each direction vector to move from start space to Unity world space.
      northInUnityWorldSpace = new Vector3d(
          northInStartSpace[0], northInStartSpace[1], -northInStartSpace[2]);
      eastInUnityWorldSpace = new Vector3d(
          eastInStartSpace[0], eastInStartSpace[1], -eastInStartSpace[2]);
      skyInUnityWorldSpace = new Vector3d(
          skyInStartSpace[0], skyInStartSpace[1], -skyInStartSpace[2]);
    }

    internal static bool IntersectWithRay(
        UnityEngine.Ray ray, ref float distance, ref double latitude_degrees,
        ref double longitude_degrees, ref double altitude_meters) {
      // The direction goes through the same z flip as the origin, so the ray stays consistent in
      // start space.
      return IntersectWithRay(
          StartSpaceFromUnityWorldSpace(ray.origin).ToFloatArray(),
          StartSpaceFromUnityWorldSpace(ray.direction).ToFloatArray(),
          ref distance, ref latitude_degrees, ref longitude_degrees,
          ref altitude_meters);
    }

    /// <summary>
    /// Negating z is its own inverse, so this and UnityWorldSpaceFromStartSpace are the same
    /// mapping.
    /// </summary>
    internal static Vector3 StartSpaceFromUnityWorldSpace(Vector3 vector) {
      return new Vector3(vector.x, vector.y, -vector.z);
    }

    internal static Vector3d StartSpaceFromUnityWorldSpace(Vector3d vector) {
      return new Vector3d(vector.x, vector.y, -vector.z);
    }

    internal static double TimestampFromDateTime(System.DateTime date_time) {
      // Seconds since the Unix epoch in UTC. A local or unspecified DateTime is first converted to
      // UTC.
      return (date_time.ToUniversalTime() - EPOCH).TotalSeconds;
    }

    internal static Vector3 UnityWorldSpaceFromStartSpace(Vector3 vector) {
      return new Vector3(vector.x, vector.y, -vector.z);
    }

    internal static Vector3d UnityWorldSpaceFromStartSpace(Vector3d vector) {
      return new Vector3d(vector.x, vector.y, -vector.z);
    }

    static double ToRadians(double degrees) {
      return System.Math.PI * degrees / 180.0;
    }

    // Pass the name of the DLL containing native code to the DllImport
    // attributes.
    const string DLL_NAME = "eudk_native_plugin";
    /// <summary>
    /// The Unix epoch in UTC. It is the reference point for TimestampFromDateTime.
    /// </summary>
    internal static readonly System.DateTime EPOCH = new System.DateTime(
        1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
  }
}
