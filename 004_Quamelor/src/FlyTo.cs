/*
 * Moves this object toward a target transform each frame after MoveTo is called. Its speed is
 * proportional to the remaining distance, and it stops near the target or once it has passed it.
 */
#region Namespaces

using Quamelor.BaseDALMERA.Development;
using UnityEngine;

#endregion

public class FlyTo : MonoBehaviour
{
    #region Attributes

    private Transform Trans;

    protected bool IsAwoken;

    private bool IsRunning;
    private Transform Target;
    private float SpeedNor;
    private float DistanceLeft;

    [Header("Attributes")] private float SpeedMultiplier = 8;

    private float StopDistance = 1f;
    private float MinSpeed = 100;
    private float MaxSpeed = 300000f;

    private Vector3 Forward = Vector3.zero;
    private Vector3 MoveVector = Vector3.zero;
    private Vector3 MoveDir = Vector3.zero;

    #endregion

    #region Events

    protected void Awake()
    {
        if (IsAwoken) return;
        IsAwoken = true;

        Trans = transform;
    }

    #endregion

    #region Init

    public void SetUp()
    {
        Awake();
    }

    #endregion

    #region Updates

    private void Update()
    {
        if (IsRunning)
        {
            MoveVector = (Target.position - Trans.position);
            DistanceLeft = MoveVector.magnitude;
            MoveDir = MoveVector / DistanceLeft;

            // A negative dot product means the target now lies behind the starting direction, so
            // the object has overshot and stops instead of turning back.
            if (DistanceLeft <= StopDistance || Vector3.Dot(MoveDir, Forward) < 0)
            {
                IsRunning = false;
            }
            else
            {
                // Speed is distance times 1/duration times 8, clamped to 100..300000: with
                // duration 2 and 50 units left it is 0.5*50*8 = 200 per second; with 10 left, 40
                // is raised to 100.
                var velocity = Mathf.Clamp(SpeedNor * DistanceLeft * SpeedMultiplier, MinSpeed, MaxSpeed);
                var deltaPosition = MoveDir * velocity * Time.deltaTime;
                transform.position += deltaPosition;
            }
        }
    }

    #endregion

    #region Public

    public void MoveTo(Transform target, float duration)
    {
        Target = target;
        Forward = Target.position - transform.position;
        SpeedNor = 1f / duration;

        IsRunning = true;
    }

    #endregion
}
