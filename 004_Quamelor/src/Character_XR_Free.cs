/*
 * Drives an XR rig with three move modes: editing, flight and teleporting. Each frame while
 * possessed, Update polls both hands, passes right-hand press changes to PointerCheck as pointer
 * button 0, and copies tracked hand poses onto the controller transforms. It then runs the active
 * mode. In flight, holding the left hand moves CharacterObject at the selected speed. In teleport,
 * a left press moves the rig so the head lands on the Teleporter target. UnPossess(true) starts
 * everything: it enables XR, rebuilds the start mode and switches to this rig's camera.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Capabilities;
using UnityEngine.UI;
using Quamelor.MilaLin;
using UnityEngine.XR;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.Data;

public class Character_XR_Free : MonoBehaviour, Quamelor.BaseDALMERA.Character.ICharacter
    {

    #region Fields

    /// <summary>
    /// Cached scene instance, filled only by the Instance getter.
    /// </summary>
    private static Character_XR_Free _inst;

    [Header("Connections")]
    public GameObject CharacterObject;
    public Camera CamGeo;

    [Header("Connections | Controller")]
    public Camera Cam;
    public Transform CamTrans;
    public Transform ControllerLeft;
    public Transform ControllerRight;
    public Renderer PointerRayLeft;
    public Renderer PointerRayRight; 
    public Light HeadLight;

    [Header("Connections | UI")]
    public UnityEngine.UI.Button[] ModeButtons;
    public GameObject[] SubInterfaces;
    public GameObject FlightSpeedIconSlower;
    public GameObject FlightSpeedIconFaster;
    public UnityEngine.UI.Button HeadLightButton;

    [Header("Connections | Flight")]
    public Transform FlightWorldCage;
    public Transform FlightTrans;
    public GameObject FlightCage;
    public GameObject FlightBooster;
    public Text[] FlightSpeedTexts;

    [Header("Connections | Teleport")]
    public GameObject TeleportCage;
    public Transform TeleportPreviewAim;
    public Transform TeleportPreviewHead;

    /// <summary>
    /// Units per second, index-aligned with FlightSpeedText. If one unit is a metre, 13.888 × 3.6 ≈
    /// 50 km/h and 3.333 × 3.6 ≈ 12 km/h.
    /// </summary>
    private float[] FlightSpeeds = new float[] { 3.333f, 13.888f, 55.555f, 277.777f, 1111.111f, 8888.888f };

    private float BoosterAniSpeed = 2f;

    private VRMoveMode StartMode;

    protected bool IsAwoken;
    private bool IsRunning;


    /// <summary>
    /// Starting at -1 means the first polled frame has an old value of -1, which matches neither 0
    /// nor 1. So no press or release edge is reported before a real sample exists.
    /// </summary>
    private int LeftPressed = -1;
    private int RightPressed = -1;
    private int LeftPressedOld;
    private int RightPressedOld;

    private VRMoveMode Mode = VRMoveMode.Editing;

    private bool WantsToBoost;
    /// <summary>
    /// Infinity counts as a finished grow animation, so UpdateBoost leaves the booster scale alone
    /// until SetBoosting resets it to 0.01.
    /// </summary>
    private float BoosterAniProgress = Mathf.Infinity;
    /// <summary>
    /// Index into FlightSpeeds and FlightSpeedText; 1 starts at 50 km/h.
    /// </summary>
    private int FlightSpeedID = 1;
    private bool TeleportAiming;

    protected bool _useMotionSicknessAid = true;
    #endregion


    #region Attributes

    public static Character_XR_Free Instance
    {
        get
        {
            if (!_inst)
            {
                // Searches the scene on every access until an object is found. If none exists, it
                // logs an error and returns null.
                _inst = FindObjectOfType<Character_XR_Free>(); 
            }
            if (!_inst)
            {
                Debug.LogError("You cannot instantiate this class from code!");
            }
            return _inst;
        }
    }
    /// <summary>
    /// Reflects only the cache, so this stays false until Instance has been read and found the
    /// object.
    /// </summary>
    public static bool GetHasInstance()
    {
        return _inst != null;
    }
    public bool UseMotionSicknessAid
    {
        get
        {
            return _useMotionSicknessAid;
        }
    }

    public static string[] FlightSpeedText
    {
        get
        {
            return new string[] { "12 km/h", "50 km/h", "200 km/h", "1'000 km/h", "4'000 km/h", "32'000 km/h" };
        }
    }
    /// <summary>
    /// True once the grow animation has reached full scale; actual movement is driven by
    /// WantsToBoost.
    /// </summary>
    private bool IsBoosting
    {
        get
        {
            return BoosterAniProgress >= 1f;
        }
    }
    #endregion


    #region Baseclasses

    public int GetFlightSpeedIndex()
    {
        return FlightSpeedID;
    }

    private void Update()
    {
        if (IsRunning)
        {
            // Input is read first so the mode logic below compares this frame's values with the
            // previous ones. Controllers are moved before MoveControllerFlight copies the left
            // pose.
            UpdateInput();
            MoveController();
            switch (Mode)
            {
                case VRMoveMode.Flight:
                    MoveControllerFlight();   
                    ApplyInputFlight();
                    UpdateBoost();
                    break;
                case VRMoveMode.Teleporting:
                    ApplyInputTeleport();
                    UpdateTeleport();
                    break;
                default:
                    break;
            }
        }
    }

    private void UpdateInput()
    {
        LeftPressedOld = LeftPressed;

        RightPressedOld = RightPressed;

        LeftPressed = InputController.GetVRAny(true);
        RightPressed = InputController.GetVRAny(false);
        // Only the transition between exactly 0 and 1 fires an event, so each press gives one down
        // and one up.
        if (RightPressed == 1 && RightPressedOld == 0)
        {
            PointerCheck.EventVrButtonDown(0);
        }
        else if (RightPressed == 0 && RightPressedOld == 1)
        {
            PointerCheck.EventVrButtonUp(0);
        }
    }

    private void MoveController()
    {
        ControllerLeft.localPosition = InputTracking.GetLocalPosition(XRNode.LeftHand);
        ControllerLeft.localRotation = InputTracking.GetLocalRotation(XRNode.LeftHand);

        ControllerRight.localPosition = InputTracking.GetLocalPosition(XRNode.RightHand);
        ControllerRight.localRotation = InputTracking.GetLocalRotation(XRNode.RightHand);

    }

    private void MoveControllerFlight()
    {
        FlightTrans.position = ControllerLeft.position;
        FlightTrans.rotation = ControllerLeft.rotation;
    }

    private void ApplyInputFlight()
    {
        // Mathf.Min(1, x) folds values above 1 into 1, so a change such as 1 to 2 does not restart
        // the boost; only crossing between pressed and unpressed does.
        if (Mathf.Min(1, LeftPressed) != Mathf.Min(1, LeftPressedOld))
        {
            SetBoosting(LeftPressed > 0);
        }
    }

    private void ApplyInputTeleport()
    {
        // Fires once, on the frame the left value changes and equals exactly 1.
        if (Mathf.Min(1, LeftPressed) != Mathf.Min(1, LeftPressedOld) && LeftPressed == 1)
        {
            Teleport();
        } 
    }

    private void UpdateBoost()
    {
        // Grows the booster from 0.01 to 1 at 2 per second, which takes about (1 − 0.01) / 2 ≈ 0.5
        // s, then stops because IsBoosting becomes true.
        if (!IsBoosting && BoosterAniProgress < 1f)
        {
            BoosterAniProgress += Time.deltaTime * BoosterAniSpeed;
            BoosterAniProgress = Mathf.Min(1f, BoosterAniProgress);
            ApplyBoosterScale();
        }
        if(WantsToBoost)
        {
            // The per-frame step is speed × deltaTime, for example 13.888 × 0.016 ≈ 0.22 units at
            // 60 fps. Any flight step also leaves the active vista.
            CharacterObject.transform.position += FlightBooster.transform.forward * Time.deltaTime * FlightSpeeds[FlightSpeedID];
            VistaLocationAdmin.Instance.LeaveActiveVista();
        }
    }

    protected void ApplyBoosterScale()
    {
        FlightBooster.transform.localScale = Vector3.one * BoosterAniProgress;
    }

    private void UpdateTeleport()
    {
        // Uses the same Teleporter call as Teleport, so the preview marks where a press would
        // land.
        TeleportPosition pos = Teleporter.GetPosition(ControllerLeft.position, ControllerLeft.forward);

        TeleportPreviewAim.position = pos.HitPos;
        TeleportPreviewAim.rotation = Quaternion.LookRotation(pos.HitNor);

        TeleportPreviewHead.position = pos.HeadPos;

        TeleportPreviewAim.localScale = Teleporter.GetScaleTeleportPreview(ControllerLeft.position, pos.HitPos);
    }

    private void LateUpdate()
    {
        // Runs after Update each frame and keeps the XR camera's far plane equal to CamGeo's.
        Cam.farClipPlane = CamGeo.farClipPlane;
    }
    #endregion


    #region Interface

    private void RefreshFlightSpeed()
    {
        // Clamping to 0..5 makes extra faster or slower clicks stop at the ends. The slower icon
        // hides at 0 and the faster icon at the top.
        FlightSpeedID = Mathf.Clamp(FlightSpeedID, 0, FlightSpeeds.Length-1);
        FlightSpeedIconSlower.SetActive(FlightSpeedID != 0);
        FlightSpeedIconFaster.SetActive(FlightSpeedID != FlightSpeeds.Length - 1);
        foreach (Text t in FlightSpeedTexts)
        {
            t.text = FlightSpeedText[FlightSpeedID];
        }
    }

    private void RefreshCagePos(Transform cage)
    {
        // Puts the cage 0.6 units below the headset camera.
        cage.position = CamTrans.position + Vector3.down * 0.6f; 
    }

    // -------------------------------------
    // Interface
    // -------------------------------------
    public void OnClickToggleMotionSicknessAid(Id<ButtonId> toggleId, bool isSelected)
    {
        _useMotionSicknessAid = isSelected;
        if (!UseMotionSicknessAid)
        {
            FlightWorldCage.gameObject.SetActive(false);
            FlightCage.gameObject.SetActive(false);
        }
        // The booster shows only while in flight with the aid switched on.
        FlightBooster.gameObject.SetActive(UseMotionSicknessAid && Mode == VRMoveMode.Flight);
    }
    public void OnDropdownFlightSpeed(Id<DropdownId> toggleId, int selectedIdex)
    {
        FlightSpeedID = selectedIdex;
        RefreshFlightSpeed();
    }
    public void ClickTeleport()
    {
        EnterMode(VRMoveMode.Teleporting);
    }

    public void ClickFlight()
    {
        EnterMode(VRMoveMode.Flight);
    }
    public void ClickEdit()
    {
        EnterMode(VRMoveMode.Editing);
    }
    public void ClickFlightFaster()
    {
        FlightSpeedID++;
        RefreshFlightSpeed();
    }
    public void ClickFlightSlower()
    {
        FlightSpeedID--;
        RefreshFlightSpeed();
    }
    public void ClickHeadLight()
    {
        HeadLight.enabled = !HeadLight.enabled;
        if(HeadLight.enabled)
        {
            HeadLightButton.colors = BrandManager.WorldReference.GetBranding().GetButtonColHighlighted(); 
        }
        else
        {
            HeadLightButton.colors = BrandManager.WorldReference.GetBranding().GetButtonColUnHighlighted();
        }
    }

    /// <summary>
    /// restart forces a full exit and re-entry even when newMode equals the current mode.
    /// </summary>
    private void EnterMode(VRMoveMode newMode, bool restart = false)
    {
        if (Mode != newMode || restart)
        {
            // Shuts down the old mode before Mode changes.
            switch (Mode)
            {
                case VRMoveMode.Flight:
                    StartStopFlight(false);
                    break;
                case VRMoveMode.Teleporting:
                    StartStopTeleporter(false);
                    break;
                default:
                    break;
            }

            Mode = newMode;
            LeftPressedOld = 0;

            UnityEngine.UI.ColorBlock buttonColHighlighted = BrandManager.WorldReference.GetBranding().GetButtonColHighlighted();
            UnityEngine.UI.ColorBlock buttonColUnhighlighted = BrandManager.WorldReference.GetBranding().GetButtonColUnHighlighted();

            for (int i = 0; i < ModeButtons.Length; i++)
            {
                ModeButtons[i].colors = buttonColUnhighlighted;
                SubInterfaces[i].SetActive(false);
            }
            // (int)Mode indexes both ModeButtons and SubInterfaces, so both arrays must follow
            // VRMoveMode's value order.
            ModeButtons[(int)Mode].colors = buttonColHighlighted;
            SubInterfaces[(int)Mode].SetActive(true);

            switch (Mode)
            {
                case VRMoveMode.Flight:
                    StartStopFlight(true);
                    break;
                case VRMoveMode.Teleporting:
                    StartStopTeleporter(true);
                    break;
                case VRMoveMode.Editing:
                    break;
                default:
                    break;
            }
        }
    }

    private void StartStopFlight(bool doStart)
    {
        if (doStart)
        {
            RefreshCagePos(FlightWorldCage);
            BoosterAniProgress = 0.01f;
        }
        else
        {
            FlightCage.gameObject.SetActive(false);
        }
        FlightBooster.SetActive(doStart && UseMotionSicknessAid);
        // This runs last, so its state wins: WantsToBoost is cleared, and the booster and cages
        // end up inactive.
        SetBoosting(false);
    }

    private void SetBoosting(bool doStart)
    {
        WantsToBoost = doStart;
        // Every boost change restarts the grow animation from 0.01.
        BoosterAniProgress = 0.01f;
        FlightBooster.SetActive(doStart && UseMotionSicknessAid);
        ApplyBoosterScale();
        // Cages show only while boosting with the aid on, re-centred under the head.
        FlightWorldCage.gameObject.SetActive(WantsToBoost && UseMotionSicknessAid);
        FlightCage.gameObject.SetActive(WantsToBoost && UseMotionSicknessAid);
        RefreshCagePos(FlightWorldCage);
    }

    private void StartStopTeleporter(bool doStart)
    {
        if (doStart)
        {
            RefreshCagePos(TeleportCage.transform);
        }
        TeleportAiming = false;
        TeleportCage.SetActive(doStart);
        // The left pointer ray is visible only while teleporting.
        PointerRayLeft.enabled = doStart;
        TeleportPreviewHead.gameObject.SetActive(doStart);
        TeleportPreviewAim.gameObject.SetActive(doStart);
    }

    private void Teleport()
    {
        TeleportPosition pos = Teleporter.GetPosition(ControllerLeft.position, ControllerLeft.forward);
        TeleportTo(pos.HeadPos, CharacterPositionType.Head);
        VistaLocationAdmin.Instance.LeaveActiveVista();
    }
    private void TeleportTo(Vector3 target, CharacterPositionType targetType)
    {
        switch (targetType)
        {
            case CharacterPositionType.Root:
                CharacterObject.transform.position = target;
                break;
            case CharacterPositionType.Head:
            default:
                CharacterObject.transform.position = GetRootPositionFromHead(target);
                break;
        }
    }

    private Vector3 GetRootPositionFromHead(Vector3 headPosition)
    {
        // Subtracts the camera's offset from its parent. For example, head target (10, 2, 5) with
        // the camera 1.7 above its parent gives (10, 0.3, 5).
        return headPosition - (CamTrans.position - CamTrans.parent.position);
    }

    public void UnPossess(bool doPossess)
    {
        IsRunning = doPossess;
        XRSettings.enabled = doPossess;
        CharacterObject.gameObject.SetActive(doPossess);
        if (doPossess)
        {
            // restart = true rebuilds the start mode's UI and state even if Mode already equals
            // StartMode.
            EnterMode(StartMode, true);
            RefreshFlightSpeed();
            // Only the right controller is registered as a pointer.
            PointerCheck.StartVR(new Transform[] { ControllerRight});
        }
        else
        {
            PointerCheck.StopVR();
        }
        if (doPossess)
        {
            Quamelor.BaseDALMERA.CameraUtil.CameraAdmin.Instance.SwitchCamera(Cam);
        }
    }

    public void SetLook(Vector3 cameraPosition, Vector3 lookTarget)
    {
        // Move
        TeleportTo(cameraPosition, CharacterPositionType.Head);
        // Rotate
        Vector3 globalLookDir = lookTarget - cameraPosition;
        float  globalLookDist = globalLookDir.magnitude;
        Vector3 dirToTarget = globalLookDir;
        Vector3 dirToTargetNor = dirToTarget.normalized;
        // Dropping the vertical part leaves only a horizontal heading.
        dirToTarget.y = 0f;
        
        float angle = -MathHelper.MeasureAngleUnsigned(new Vector3(0f, 1f, 0f), -dirToTarget, new Vector3(0f, 0f, -1f));
        // Only yaw is applied, so the rig stays upright whatever the look target's height.
        CharacterObject.transform.rotation = Quaternion.Euler(0f, angle, 0f);
    }

    /// <summary>
    /// A full off-on cycle: XR, the character object, the mode and the pointer all restart.
    /// </summary>
    public void Reset()
    {
        UnPossess(false);
        UnPossess(true);
    }

    // -------------------------------------
    // GETTER
    // -------------------------------------
    public virtual Transform GetRootTransform()
    {
        return CharacterObject.transform;
    }

    public virtual Transform GetParentTransform()
    {
        return GetRootTransform().parent; 
    }

    public virtual Camera GetCamera()
    {
        return Cam;
    }

    #endregion
}
