using UnityEngine;

namespace Google.EUDK {

  /// <summary>
  /// Attach this Component to a GameObject that has a geoTransform Component.
  /// MoveGeoTransformInLLA will constantly update the position of the object
  /// by adding a LLA vector to the GeoTransform's position.
  /// </summary>
  [AddComponentMenu("EUDK/Components/MoveGeoTransformInLLA")]
  [RequireComponent(typeof(GeoTransform))]
  public class MoveGeoTransformInLLA : MonoBehaviour {
    // Rates per second.
    [Tooltip("The amount in degrees by which the latitude shall change per second.")]
    public double _LatitudePerSecond = 0.0;
    [Tooltip("The amount in degrees by which the longitude shall change per second.")]
    public double _LongitudePerSecond = 0.0;
    [Tooltip("The amount in meters by which the altitude shall change per second.")]
    public double _AltitudePerSecond = 0.0;

    Transform _transform;
    GeoTransform _geoTransform;

    /// <summary>
    /// Movement is driven by CoreService's late update event and not by Unity's own LateUpdate.
    /// </summary>
    void OnEnable() {
      CoreService.OnLateUpdate += OnLateUpdate;
    }

    void OnDisable() {
      CoreService.OnLateUpdate -= OnLateUpdate;
    }

    void Start() {
      _geoTransform = GetComponent<GeoTransform>();
      _transform = GetComponent<Transform>();
    }

    /// <summary>
    /// Rates are per second, so they are scaled by the frame time. For example, 10 degrees per
    /// second at 0.02 s gives 0.2 degrees this frame.
    /// </summary>
    void OnLateUpdate() {
      var wrapped = _geoTransform.Translate(
          _LatitudePerSecond * Time.deltaTime,
          _LongitudePerSecond * Time.deltaTime,
          _AltitudePerSecond * Time.deltaTime);
      // After crossing a pole the object heads back toward the equator, so the latitude rate is
      // reversed to keep that direction on later frames.
      if (wrapped) {
        _LatitudePerSecond *= -1;
      }
    }
  }
}
