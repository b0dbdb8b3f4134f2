/*
 * Rotates its RectTransform clockwise every frame, optionally snapped to fixed steps.
 * Alternatively, it sets a fixed angle for a loading fraction.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    #region Connections
    private RectTransform RectTrans;
    public float SpinSpeed = 1.5f;
    #endregion

    #region Setup
    public bool InSegments = true;
    public float SegmentSize = 45.0f;
    #endregion

    #region Status
    protected bool IsAwoken = false;
    private float CurrentRotation = 0.0f;
    #endregion

    #region Initialization
    protected void Awake()
    {
        if (IsAwoken == false)
        {
            IsAwoken = true;
            RectTrans = GetComponent<RectTransform>();
        }
    }
    #endregion

    #region Event functions
    private void Update()
    {
        // At a SpinSpeed of 1.5 this turns 540 degrees per second.
        CurrentRotation -= 360 * SpinSpeed * Time.deltaTime;
        if (InSegments == true)
        {
            // Floors to the step below: -100 degrees with 45-degree segments gives -135.
            RectTrans.rotation = Quaternion.Euler(0, 0, Mathf.Floor(CurrentRotation / SegmentSize) * SegmentSize);
        }
        else
        {
            RectTrans.rotation = Quaternion.Euler(0, 0, CurrentRotation);
        }
    }

    public void SetLoadingPosition(float pos)
    {
        Awake();
        if (float.IsNaN(pos))
        {
            RectTrans.rotation = Quaternion.identity;
        }
        else
        {
            // A fraction of 0.25 gives -90 degrees. While the component is enabled, the next
            // Update overwrites this rotation.
            RectTrans.rotation = Quaternion.Euler(0, 0, pos * -360);
        }
    }
    #endregion
}
