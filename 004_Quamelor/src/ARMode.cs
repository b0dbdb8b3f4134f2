/*
 * Keeps the scene references and tuning values for an AR view that can track either markers or a
 * markerless surface. The camera is switched on and off through StartStopCam, and LoadMarkers uses
 * it to turn the camera off. ResetMarkerlessTracking re-runs TriggerMode only while ModeEnabled is
 * set, so a reset requested outside the mode does nothing.
 */
using UnityEngine;

public class ARMode : MonoBehaviour
{
    [Header("Connections")]
    public Camera Cam;
    public GameObject MarkerlessController;
    public GameObject MCPlace;
    public GameObject MCReset;
    public GameObject MarkerScanInfo;
    public Transform ARCamTrans;

    public GameObject MarkerTrackerG;
    public GameObject MarkerTrackableG;
    public GameObject MarkerlessTrackerG;
    public GameObject MarkerlessTrackableG;
    public Transform MarkerlessPreviewTrans;
    public Transform MarkerParent;

    private bool Initialized = false;
    private bool ModeEnabled = false;

    private bool MarkerlessPlaced = false; 
    private bool MarkerlessHasScene = false;
    private bool UsesTarget = false;

    private int CurrentMarker = 0;

    private int TouchCount = 0;
    private int OldTouchCount = 0;

    private float ScaleMarkerless = 10;
    private float ShadowDistanceMarkerless = 25;

    private float ScaleMarker = 10;
    private float ShadowDistanceMarker = 80;

    private float DeviceHeight = 0.5f;


    private float ScaleSpeed = 1f;
    private float ScaleSpeedOffset = 0.005f;

    private float ScaleMin = 0.2f;
    private float ScaleMax = 16f;

    private float CurrentScaleIn = 0.2f;
    private float CurrentScale = 1f;

    public void LoadMarkers()
    {
        StartStopCam(false);
    }

    /// <summary>
    /// Sets both the camera's GameObject and its Camera component, so passing false stops rendering
    /// and also deactivates every other component on that object.
    /// </summary>
    private void StartStopCam(bool doStart, bool doRender = true)
    {
        Cam.gameObject.SetActive(doStart);
        Cam.enabled = doStart;
    }

    public void DropMarkerless()
    {
    }

    public void StartMode(bool usesTarget)
    {
    }

    public void StopMode()
    {
    }

    public void TriggerMode()
    {
    }

    public void ResetMarkerlessTracking()
    {
        if (ModeEnabled)
        {
            Debug.Log("Resetting Markerless");
            TriggerMode();
        }
    }
}
