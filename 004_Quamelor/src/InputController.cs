/*
 * Reads keyboard and VR controller input: Update quits the app on Escape, and static queries
 * return trigger, pad, grab and button state for the left or right hand. Each VR query asks
 * DeviceCapabilities for the device type and reads Unity input axes or buttons only for the three
 * listed types. For any other type it returns false, zero or Vector2.zero.
 */
#region Namespaces

using UnityEngine;

#endregion

public class InputController : MonoBehaviour
{
    #region Attributes

    private static InputController WorldReference;

    protected bool IsAwoken;

    #endregion

    #region Events

    protected void Awake()
    {
        if (IsAwoken) return;
        IsAwoken = true;
        WorldReference = this;
    }

    #endregion

    #region Init

    public void SetUp()
    {
        Awake();
    }

    #endregion

    #region Update

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) Quamelor.MilaLin.AppManager.WorldReference.Quit();
    }

    #endregion

    #region VR CONTROLLER

    /// <summary>
    /// Counts how many of trigger, pad, grab and button one are pressed on the given hand, so the
    /// result runs from 0 to 4 and any nonzero value means some input is active.
    /// </summary>
    public static int GetVRAny(bool isLeft)
    {
        var clicks = 0;
        clicks += GetVRTrigger(isLeft) ? 1 : 0;
        clicks += GetVRPad(isLeft) ? 1 : 0;
        clicks += GetVRGrab(isLeft) ? 1 : 0;
        clicks += GetVRButtonOne(isLeft) ? 1 : 0;
        return clicks;
    }

    public static bool GetVRTrigger(bool isLeft)
    {
        // The hand picks the suffix appended to each input name, so the input settings must define
        // both the L and R variants, such as VRTriggerL and VRTriggerR.
        var type = isLeft ? "L" : "R";
        switch (Quamelor.BaseDALMERA.Capabilities.DeviceCapabilities.Instance.GetVRType())
        {
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.FORCEKIT:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.VIVE:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.OCULUS:
                // The trigger only counts as pressed when its axis reaches 1, a full pull; partial
                // pulls are available through GetVRTriggerAxe.
                return Input.GetAxis("VRTrigger" + type) >= 1;
            default:
                return false;
        }
    }

    public static float GetVRTriggerAxe(bool isLeft)
    {
        var type = isLeft ? "L" : "R";
        switch (Quamelor.BaseDALMERA.Capabilities.DeviceCapabilities.Instance.GetVRType())
        {
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.FORCEKIT:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.VIVE:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.OCULUS:
                // Returns the raw trigger axis rather than a threshold, for callers that need to
                // know how far it is pulled.
                return Input.GetAxis("VRTrigger" + type);
            default:
                return 0;
        }
    }

    public static bool GetVRPad(bool isLeft)
    {
        var type = isLeft ? "L" : "R";
        switch (Quamelor.BaseDALMERA.Capabilities.DeviceCapabilities.Instance.GetVRType())
        {
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.FORCEKIT:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.VIVE:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.OCULUS:
                return Input.GetButton("VRPad" + type);
            default:
                return false;
        }
    }

    public static Vector2 GetVRPadAxis(bool isLeft)
    {
        var type = isLeft ? "L" : "R";
        switch (Quamelor.BaseDALMERA.Capabilities.DeviceCapabilities.Instance.GetVRType())
        {
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.FORCEKIT:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.VIVE:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.OCULUS:
                // The pad position combines two separate axes per hand, VRPadX and VRPadY.
                return new Vector2(Input.GetAxis("VRPadX" + type), Input.GetAxis("VRPadY" + type));
            default:
                return Vector2.zero;
        }
    }

    public static bool GetVRGrab(bool isLeft)
    {
        var type = isLeft ? "L" : "R";
        switch (Quamelor.BaseDALMERA.Capabilities.DeviceCapabilities.Instance.GetVRType())
        {
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.FORCEKIT:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.VIVE:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.OCULUS:
                // Like the trigger, grab counts as pressed only at a full axis value of 1.
                return Input.GetAxis("VRGrab" + type) >= 1;
            default:
                return false;
        }
    }

    public static bool GetVRButtonOne(bool isLeft)
    {
        var type = isLeft ? "L" : "R";
        switch (Quamelor.BaseDALMERA.Capabilities.DeviceCapabilities.Instance.GetVRType())
        {
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.FORCEKIT:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.VIVE:
            case Quamelor.BaseDALMERA.Capabilities.VRDeviceType.OCULUS:
                return Input.GetButton("VRButtonOne" + type);
            default:
                return false;
        }
    }

    #endregion
}
