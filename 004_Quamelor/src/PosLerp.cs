/*
 * Moves its transform toward a target over a set duration, shaped by LerpCurve. MoveTo stores the
 * offset and speed. Update then advances progress each frame and applies only the change in curved
 * offset since the previous frame.
 */
using UnityEngine;

public class PosLerp : MonoBehaviour
{
    #region Connections
    private Transform Trans;
    #endregion

    #region Attributes
    [Header("Attributes")]
    public AnimationCurve LerpCurve = new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 1, 0, 0));

    private Vector3 CurrentTargetMoveDistance = Vector3.zero;
    private Vector3 CurrentMoveDistance = Vector3.zero;
    private Vector3 OldMoveDistance = Vector3.zero;
    private float CurrentSpeedNor = 1.0f;
    #endregion

    #region Status
    protected bool IsAwoken = false;
    private bool IsRunning = false;
    private float CurrentProgress = 0.0f;
    #endregion

    #region Init

    protected void Awake()
    {
        if (IsAwoken == false)
        {
            IsAwoken = true;
            Trans = transform;
        }
    }

    public void SetUp()
    {
        Awake();
    }

    private void Update()
    {
        if (IsRunning == true)
        {
            CurrentProgress = Mathf.Clamp01(CurrentProgress + CurrentSpeedNor * Time.deltaTime);
            CurrentMoveDistance = CurrentTargetMoveDistance * LerpCurve.Evaluate(CurrentProgress);
            // Adding the per-frame difference, instead of setting the position outright, keeps any
            // other movement applied to the transform in the meantime.
            transform.position += CurrentMoveDistance - OldMoveDistance;
            OldMoveDistance = CurrentMoveDistance;
            IsRunning = CurrentProgress < 1.0f;
        }
    }
    #endregion

    #region Event Functions

    public void MoveTo(Vector3 target, float duration)
    {
        CurrentTargetMoveDistance = target - Trans.position;
        // A duration of 2 gives a speed of 0.5, so at 60 fps progress grows by about 0.0083 per
        // frame. Trans must already be set, so call SetUp first if MoveTo can run before Awake.
        CurrentSpeedNor = 1.0f / duration;
        CurrentMoveDistance = Vector3.zero;
        OldMoveDistance = Vector3.zero;
        CurrentProgress = 0.0f;
        IsRunning = true;
    }
    #endregion
}
