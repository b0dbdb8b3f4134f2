using UnityEngine;

namespace Google.EUDK {
  /// <summary>
  /// GeoTransform attempts to mimic the interface of UnityEngine.Transform,
  /// exposing methods that allow you to get and set position, rotation
  /// and scale.
  ///
  /// Whereas UnityEngine.Transform works in Unity's world space, GeoTransform
  /// places and scales models based off of their positions on a globe.
  /// GeoTransform positions are based on the Lat/Lon/Alt (LLA) scheme.
  /// You can think of latitude as lines of constant north/south distance from
  /// the equator.  Longitude can be thought of as lines that measure angular
  /// distance from east or west of the prime meridian. Latitudes and
  /// longitudes are measured in degrees, while altitudes are measured in
  /// meters.
  ///
  /// The following example will place the camera above Tokyo, Japan
  /// (LLA = 35.6895, 139.6917, 1000.0):
  ///     var geoTransform = Camera.main.GetComponent<GeoTransform>();
  ///     geoTransform.Latitude = 35.6895;
  ///     geoTransform.Longitude = 139.6917;
  ///     geoTransform.Altitude = 1000;
  /// </summary>
  [AddComponentMenu("EUDK/Components/GeoTransform")]
  [DisallowMultipleComponent]
  public class GeoTransform : MonoBehaviour {
    /// <summary>
    /// Converts a world-space offset from the current position into latitude, longitude and
    /// altitude deltas by converting the offset point to LLA and subtracting the current LLA. All
    /// three deltas are zero until the plugin is initialized and a RelocationService is registered.
    /// </summary>
    public void TransformUnityWorldDirectionToLLADirection(
        Vector3d worldDirection, out double latitudeDelta,
        out double longitudeDelta, out double altitudeDelta) {
      if (_relocationService == null || (!EUDKPlugin.PluginIsInitialized)) {
        latitudeDelta = 0;
        longitudeDelta = 0.0;
        altitudeDelta = 0.0;
        return;
      }
      // Refreshing first means the deltas are taken from where the Unity transform actually is,
      // not from a stale cached LLA.
      if (_transform != null && _transform.hasChanged) {
        // Update the LLA values if the geoTransform's PRS values have changed.
        UpdateGeoTransformFromUnityTransform(true, true);
      }
      // Get a point near the latest position along the run.
      var otherPoint = Position + worldDirection;
      // Convert the nearby point to LLA.
      double otherLatitude = 0;
      double otherLongitude = 0;
      double otherAltitude = 0;
      CoordinateSpaceTransformations.GetGeoLocationFromWorldPosition(
          otherPoint, ref otherLatitude, ref otherLongitude, ref otherAltitude);
      // Compute LLA deltas.
      latitudeDelta = otherLatitude - _latitude;
      longitudeDelta = otherLongitude - _longitude;
      altitudeDelta = otherAltitude - _altitude;
    }

    /// <summary>
    /// Adds the deltas to the cached LLA. When the new position wraps over a pole, the orientation
    /// gets an extra 180 degree turn about the local up axis, because the heading flips once the
    /// pole is crossed.
    /// </summary>
    public bool Translate(
        double latitudeDelta, double longitudeDelta, double altitudeDelta) {
      var wrapped = SetGeoLocation(
          _latitude + latitudeDelta, _longitude + longitudeDelta, _altitude + altitudeDelta);
      // Turns the heading only. Pitch and roll in _geoOrientation stay as they are.
      if (wrapped) {
        SetGeoOrientation(
          // rotate about y
          Quaternion.Euler(0, 180, 0) *
          // rotate about the point's x and z vectors (don't change pitch or
          // roll, only heading).
          _geoOrientation);
      }
      // A true result means the position wrapped over a pole. MoveGeoTransformInLLA uses it to
      // reverse its latitude rate.
      return wrapped;
    }

    // Returns true if wrapped, false otherwise
    private bool WrapLla(
        double latitude, double longitude, double altitude,
        out double newLatitude, out double newLongitude, out double newAltitude) {
      bool wrapped = false;
      // C# % keeps the sign of the dividend, so the result lies in (-360, 360). The branches below
      // then fold it into [-90, 90]. For example, 100 becomes 180 - 100 = 80 and is marked
      // wrapped, while 300 becomes -60 and is not marked, because it only went all the way round.
      newLatitude = latitude % 360;
      if (newLatitude > 90) {
        if (newLatitude > 270) {
          newLatitude = -360 + newLatitude;
        } else {
          newLatitude = 180 - newLatitude;
          wrapped = true;
        }
      } else if (newLatitude < -90) {
        if (newLatitude < -270) {
          newLatitude = 360 + newLatitude;
        } else {
          newLatitude = -180 - newLatitude;
          wrapped = true;
        }
      }
      // Crossing a pole puts the point on the opposite meridian, so a wrapped latitude shifts the
      // longitude by 180. For example, latitude 100 at longitude 10 becomes latitude 80 at
      // longitude 190, which normalizes to -170.
      newLongitude = longitude;
      if (wrapped) {
        newLongitude += 180;
      }
      // Normalizes the longitude into [-180, 180].
      newLongitude = newLongitude % 360;
      if (newLongitude < -180) {
        newLongitude = 360 + newLongitude;
      } else if (newLongitude > 180) {
        newLongitude = -360 + newLongitude;
      }
      newAltitude = altitude;
      return wrapped;
    }

    /// <summary>
    /// This is static, so every GeoTransform shares it. It stays null until the first
    /// InitializeGeoTransform runs.
    /// </summary>
    static RelocationService _relocationService = null;
    Transform _transform = null;

    /// <summary>
    /// The geographic position of the GeoTransform as a Vector3d.
    /// Our software doesn't support true 64 bit floats, so we'll just use
    /// Vector3ds to hold data that will become floats later.
    /// </summary>
    internal Vector3d Position { get; private set; }

    /// <summary>
    /// The altitude of the GeoTransform in meters.
    /// </summary>
    public double Altitude {
      get {
        // The Transform may have been moved directly, so the cached LLA is refreshed before it is
        // returned.
        if (_transform != null && _transform.hasChanged) {
          UpdateGeoTransformFromUnityTransform(true, true);
        }
        return _altitude;
      }
      set {
        // Assigning the same value is skipped, so it does not write the Transform or reset
        // hasChanged.
        if (value != _altitude) {
          SetGeoLocation(_latitude, _longitude, value);
        }
      }
    }

    /// <summary>
    /// The latitude of the GeoTransform in degrees.
    /// </summary>
    public double Latitude {
      get {
        if (_transform != null && _transform.hasChanged) {
          UpdateGeoTransformFromUnityTransform(true, true);
        }
        return _latitude;
      }
      set {
        if (value != _latitude) {
          SetGeoLocation(value, _longitude, _altitude);
        }
      }
    }

    /// <summary>
    /// The longitude of the GeoTransform in degrees.
    /// </summary>
    public double Longitude {
      get {
        if (_transform != null && _transform.hasChanged) {
          UpdateGeoTransformFromUnityTransform(true, true);
        }
        return _longitude;
      }
      set {
        if (value != _longitude) {
          SetGeoLocation(_latitude, value, _altitude);
        }
      }
    }

    /// <summary>
    /// The orientation of the GeoTransform relative to its local frame on
    /// the globe.
    /// </summary>
    public Quaternion GeoOrientation {
      get {
        if (_transform != null && _transform.hasChanged) {
          UpdateGeoTransformFromUnityTransform(true, true);
        }
        return _geoOrientation;
      }
      set {
        if (value != _geoOrientation) {
          SetGeoOrientation(value);
        }
      }
    }

    [SerializeField]
    double _altitude = 0.0;

    [SerializeField]
    Quaternion _geoOrientation = Quaternion.identity;
    /// <summary>
    /// Orientation of the local north/east/sky frame at the current latitude and longitude. It is
    /// recomputed only when latitude or longitude change.
    /// </summary>
    Quaternion _cachedGeoFrameOrientationInUnityWorldSpace = Quaternion.identity;

    /// <summary>
    /// Globe-space pose of this object. OnLocationUpdated maps it back into Unity world space after
    /// the globe moves relative to the world.
    /// </summary>
    Matrix4x4d _globeFromGeoTransform;

    [SerializeField]
    double _latitude = 0.0;

    [SerializeField]
    double _longitude = 0.0;

    /// <summary>
    /// Sets the location on the globe where the GeoTransform points in LLA.
    /// Returns true if the globe will "wrap around" using these coordinates.
    /// </summary>
    public bool SetGeoLocation(
        double latitude, double longitude, double altitude) {
      if (_transform != null && _transform.hasChanged) {
        // Prefer the CoordinateSpaceTransformations version of the latitude,
        // longitude, and altitude because we leverage the native code to
        // properly wrap around the poles.
        UpdateGeoTransformFromUnityTransform(false /* don't update LLA */);
      }
      // Wrap LLA coordinates.
      double outLatitude;
      double outLongitude;
      double outAltitude;
      var wrapped = WrapLla(
          latitude, longitude, altitude, out outLatitude, out outLongitude, out outAltitude);
      // Captured before the fields are overwritten, so the frame orientation is recomputed only
      // when it can differ.
      var latLonChanged = (outLatitude != _latitude) || (outLongitude != _longitude);
      _latitude = outLatitude;
      _longitude = outLongitude;
      _altitude = outAltitude;
      // Before the plugin is ready, only the serialized LLA is stored. InitializeGeoTransform
      // applies it later.
      if (_relocationService == null || (!EUDKPlugin.PluginIsInitialized)) {
        // Don't do anything if the GeoTransform hasn't been registered with
        // a RelocationService, yet (e.g., if it's still awake).
        return wrapped;
      }
      Position = CoordinateSpaceTransformations.GetWorldPositionFromGeoLocation(
          _latitude, _longitude, _altitude);
      // This can run before OnEnable has cached the Transform, for example when a setter is called
      // early.
      if (_transform == null) _transform = transform;
      _transform.position = Position;
      if (latLonChanged) {
        _cachedGeoFrameOrientationInUnityWorldSpace =
            CoordinateSpaceTransformations.GetWorldspaceReferenceFrameOrientationFromGeoLocation(
                _latitude, _longitude);
      }
      _transform.rotation =
          _cachedGeoFrameOrientationInUnityWorldSpace * _geoOrientation;
      UpdateGlobeFromGeo();
      // Cleared last, so this write is not later mistaken for a user move and read back as new
      // LLA.
      _transform.hasChanged = false;
      return wrapped;
    }

    /// <summary>
    /// Set the orientation that will be applied to a model on the globe.
    /// For instance, if you are moving the GeoTransform north at a constant
    /// rate of speed, you might want the airplane to face the direction that
    /// it's moving.
    ///
    /// By default, GeoTransform uses a LocalFrameType of EllipsoidOriented.
    ///
    /// Here's an example that will rotate a model to face north:
    ///
    /// var geoTransform = GetComponent<GeoTransform>();
    /// geoTransform.GeoOrientation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
    /// </summary>
    public void SetGeoOrientation(Quaternion geoOrientation) {
      if (_transform != null && _transform.hasChanged) {
        // Prefer the CoordinateSpaceTransformations
        // version of the latitude, longitude, and altitude because we leverage the native code to
        // properly wrap around the poles.
        UpdateGeoTransformFromUnityTransform(true /* update LLA */, false /* don't update geoOrientation */);
      }
      _geoOrientation = geoOrientation;
      if (_relocationService == null || (!EUDKPlugin.PluginIsInitialized)) {
        // Don't do anything if the GeoTransform hasn't been registered with
        // a RelocationService, yet (e.g., if it's still awake).
        return;
      }
      // _transform is set in OnEnable, which must run before the service is registered, so the
      // direct use here relies on that order.
      _transform.rotation = _cachedGeoFrameOrientationInUnityWorldSpace * _geoOrientation;
      UpdateGlobeFromGeo();
      _transform.hasChanged = false;
    }

    void UpdateGeoTransformFromUnityTransform(
        bool updateLocation = true, bool updateOrientation = true) {
      // Without the plugin there is no conversion available, so the cached LLA and orientation
      // stay unchanged.
      if (_relocationService == null || (!EUDKPlugin.PluginIsInitialized)) return;
      // Set this to false so that we can snap back to any changes in the
      // eudkTransform.
      _transform.hasChanged = false;
      if (updateLocation) {
        Position = _transform.position;
        CoordinateSpaceTransformations.GetGeoLocationFromWorldPosition(
            Position, ref _latitude, ref _longitude, ref _altitude);
        _cachedGeoFrameOrientationInUnityWorldSpace =
            CoordinateSpaceTransformations.GetWorldspaceReferenceFrameOrientationFromGeoLocation(
                _latitude, _longitude);
      }
      if (updateOrientation) {
        // Removes the local frame from the world rotation, leaving the rotation relative to
        // north/east/sky.
        _geoOrientation =
            Quaternion.Inverse(_cachedGeoFrameOrientationInUnityWorldSpace) *
            _transform.rotation;
      }
      UpdateGlobeFromGeo();
    }

    /// <summary>
    /// This can run from the IsInitialized event, so it unsubscribes itself to run only once per
    /// enable.
    /// </summary>
    void InitializeGeoTransform() {
      EUDKPlugin.IsInitialized -= InitializeGeoTransform;
      _relocationService = EUDKPlugin.RelocationService;
      _relocationService.PreLocationUpdated += OnPreLocationUpdated;
      _relocationService.LocationUpdated += OnLocationUpdated;
      _cachedGeoFrameOrientationInUnityWorldSpace =
          CoordinateSpaceTransformations.GetWorldspaceReferenceFrameOrientationFromGeoLocation(
              _latitude, _longitude);
      // Any Transform edits made before initialization are dropped, so the serialized LLA and
      // orientation take precedence.
      _transform.hasChanged = false;
      // The orientation is set first so that SetGeoLocation then applies both position and
      // rotation together.
      SetGeoOrientation(_geoOrientation);
      SetGeoLocation(_latitude, _longitude, _altitude);
    }

    /// <summary>
    /// Captures the current world pose in globe coordinates. The scale is included so it survives
    /// globe rescaling.
    /// </summary>
    void UpdateGlobeFromGeo() {
      var unityGeoFromGeoTransform = Matrix4x4d.TRS(
          Position, _transform.rotation, _transform.lossyScale);
      _globeFromGeoTransform =
          EUDKPlugin.GlobeFromUnityWorld * unityGeoFromGeoTransform;
    }

    void OnDisable() {
      // Edits made directly to the Transform are saved into LLA before the object stops listening
      // for relocation.
      if (_transform.hasChanged) {
        UpdateGeoTransformFromUnityTransform(true, true);
      }
      EUDKPlugin.IsInitialized -= InitializeGeoTransform;
      if (_relocationService != null) {
        _relocationService.PreLocationUpdated -= OnPreLocationUpdated;
        _relocationService.LocationUpdated -= OnLocationUpdated;
      }
    }

    void OnEnable() {
      _transform = transform;
      if ((EUDKPlugin.RelocationService == null) || (!EUDKPlugin.PluginIsInitialized)) {
        // For some reason, this GeoTransform component woke before the
        // RelocationService was initialized.  We don't know who woke first,
        // the RelocationService or this GeoTransform.  Listen for the
        // notification that the RelocationService has woken up so that
        // this GeoTransform can register itself with it.
        EUDKPlugin.IsInitialized += InitializeGeoTransform;
      } else {
        // The RelocationService was already initialized and we know that.
        // So let's initialize this geo transform.
        InitializeGeoTransform();
      }
    }

    /// <summary>
    /// Runs before the globe moves. It stores the object's globe-space pose so OnLocationUpdated
    /// can restore it in the new world frame.
    /// </summary>
    void OnPreLocationUpdated() {
      if (_transform.hasChanged) {
        // Indicate that the GeoTransform has been moved.
        UpdateGeoTransformFromUnityTransform(true, true);
      } else {
        UpdateGlobeFromGeo();
      }
    }

    /// <summary>
    /// Places the object from its stored globe-space pose after the globe has moved or rescaled.
    /// </summary>
    void OnLocationUpdated() {
      var worldFromGeo = EUDKPlugin.UnityWorldFromGlobe *
                         _globeFromGeoTransform;
      Position = worldFromGeo.GetPosition();
      _transform.position = Position;
      _cachedGeoFrameOrientationInUnityWorldSpace =
          CoordinateSpaceTransformations.
          GetWorldspaceReferenceFrameOrientationFromGeoLocation(
              _latitude, _longitude);

      _transform.rotation =
          _cachedGeoFrameOrientationInUnityWorldSpace * _geoOrientation;
      // World scale is converted to local scale by dividing out the parent's lossy scale. A parent
      // with zero on any axis gives infinite scale.
      if (_transform.parent != null) {
        var scale = (Vector3)worldFromGeo.GetScale();
        var parentScale = _transform.parent.lossyScale;
        scale.Scale(new Vector3(1f / parentScale.x, 1f / parentScale.y, 1f / parentScale.z));
        _transform.localScale = scale;
      } else {
        _transform.localScale = worldFromGeo.GetScale();
      }
      // These writes come from the globe update and not from the user, so they must not trigger an
      // LLA read-back.
      _transform.hasChanged = false;
    }
  }
}
