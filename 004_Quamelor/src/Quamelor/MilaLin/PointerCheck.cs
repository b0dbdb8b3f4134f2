/*
 * Turns mouse, touch and VR controller input into scene interaction. Each frame it derives drag
 * and zoom from the right mouse button, the scroll wheel or a two-finger gesture and passes them
 * to OnDragZoomDelegate. It also tracks hover on project preview geometry. On a click it
 * dispatches by the hit object's layer to popups, section icons, project pins or previews. VR
 * pointers registered with StartVR are raycast against the UI layer to send pointer events, and
 * the static entry points all work through the WorldReference that Awake sets.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.MilaLin.World;
using System.Collections.Generic;
using Quamelor.MilaLin.UI;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.UI;

namespace Quamelor.MilaLin
{
    public class PointerCheck : BasePointerCheck
    {
        #region Static Reference
        static PointerCheck WorldReference;
        #endregion

        #region Connections
        [Header("Connections")]
        public PopupInterface PopupInterf;
        public FlyTo ObjectModeCamMove;
        #endregion

        #region Configuration
        /// <summary>
        /// Close hits cover layer 10 plus the popup and section icon layers; RayClick handles the
        /// latter two.
        /// </summary>
        protected override int LayerMaskClose
        {
            get
            {
                return (1 << 10) | (1 << (int)BaseIgLayers.PopupIcon) | (1 << (int)BaseIgLayers.SectionIcon);
            }
        }
        /// <summary>
        /// Far hits cover project pins and preview geometry, the layers used by hover and by VR
        /// clicks.
        /// </summary>
        protected override int LayerMaskFar
        {
            get
            {
                return (1 << (int)BaseIgLayers.ProjectPin) | (1 << (int)BaseIgLayers.ProjectPreviewGeometry);
            }
        }
        private float DragConversionTouch = 0.002f;
        private float ZoomConversionTouch = 0.001f;
        private float ZoomSpeedOffsetTouch;
        #endregion

        #region Event Distribution
        public delegate void DelDragZoom(Vector2 drag, float zoom, Vector3 pointerPos);

        /// <summary>
        /// Notified of drag and zoom input from mouse and touch.
        /// </summary>
        public DelDragZoom OnDragZoomDelegate;
        /// <summary>
        /// Popup icons react to clicks from the start. Section icons are ignored until
        /// StartStopSection(true) is called, because CheckSections starts out false.
        /// </summary>
        private bool CheckPopups = true;
        #endregion

        #region Status
        protected bool IsAwoken = false;
        private bool CheckVR;
        private bool CheckSections;
        private float Zoom;
        protected ProjectInstance HoveredProjectInstance;
        protected PreviewGeometry HoveredPreview;
        private Transform[] CurrentVRPointers = new Transform[] { };
        /// <summary>
        /// Holds one slot per VR pointer, sized by StartVR. The Old array keeps the previous
        /// frame's hover, so enter and exit events fire only when the hovered element changes.
        /// </summary>
        private GameObject[] HoveredVrUiElement;
        private GameObject[] HoveredVrUiElementOld;
        #endregion

        #region Initialization

        protected void Awake()
        {
            if (!IsAwoken)
            {
                IsAwoken = true;
                WorldReference = this;
                base.Awake();
            }
        }

        private void OnDestroy()
        {
            // Checks for an instance first, so a CameraAdmin is only accessed when one exists.
            if (CameraAdmin.GetHasInstance()) CameraAdmin.Instance.OnCameraSwitchDelegate -= OnCameraSwitch;
        }
        #endregion

        #region Event functions
        private void Update()
        {
            // The base update runs first. The three steps then read inherited state such as
            // TouchCount, ClickDown, RayHitClose and RayHitFar.
            base.Update();
            UpdateInputDragZoom();
            UpdateRayHover();
            UpdateRayClick();
        }
        #endregion

        #region UserInteraction
        private void UpdateInputDragZoom()
        {
            //drag
            Drag = Vector2.zero;
            // Both values are reset every frame, so one touch, or three or more, report nothing
            // and the delegate stays silent.
            Zoom = 0f;
            if (TouchCount == 0)
            {
                // Holding the right button drags by the raw mouse axes. The wheel zooms whether or
                // not a button is held.
                if (Input.GetMouseButton(1))
                {
                    Drag = new Vector2(GetMouse_AxisRaw_X(), GetMouse_AxisRaw_Y());
                }
                Zoom = Input.GetAxis("Mouse ScrollWheel");
            }
            else if (TouchCount == 2)
            {
                float t0 = Input.GetTouch(0).deltaTime, t1 = Input.GetTouch(1).deltaTime;
                // A zero delta time would divide by zero below, so such frames produce no drag and
                // no zoom.
                if (t0 != 0 && t1 != 0)
                {
                    // Converts each touch's movement to pixels per second; for example, a 10-pixel
                    // move over 0.02 s gives 500.
                    Vector2 v0 = Input.GetTouch(0).deltaPosition / t0, v1 = Input.GetTouch(1).deltaPosition / t1;

                    Vector2 avgDeltaPos = (v0 + v1) * 0.5f;

                    Vector2 prev0 = Input.GetTouch(0).rawPosition, prev1 = Input.GetTouch(1).rawPosition;
                    // PointerPos becomes the midpoint of the two touches' rawPosition values and
                    // is passed on to the delegate.
                    PointerPos = (prev0 + prev1) / 2f;
                    // Both fingers moving right at 200 px/s give an avgDeltaPos of (200, 0) and a
                    // Drag of (0.4, 0).
                    Drag = avgDeltaPos * DragConversionTouch;

                    // Signs are oriented by which finger is further right or lower. delta.x is
                    // positive when the horizontal gap widens, and delta.y is positive when the
                    // vertical gap narrows. For example, touch 1 to the right moving at +100 px/s
                    // while touch 0 stays still gives delta.x = 100.
                    Vector2 delta = new Vector2(prev1.x > prev0.x ? v1.x - v0.x : v0.x - v1.x, prev1.y < prev0.y ? v1.y - v0.y : v0.y - v1.y);

                    float tmpZoom = 0;

                    //plattformspecific zoom
                    if (Application.platform == RuntimePlatform.WindowsPlayer)
                    {
                        // On Windows, WSA and Android players, fingers spreading apart along both
                        // axes add up to a positive zoom. On other platforms the vertical term
                        // enters with the opposite sign.
                        tmpZoom = delta.x - delta.y;
                    }
                    else if (Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86)
                    {
                        tmpZoom = delta.x - delta.y;
                    }
                    else if (Application.platform == RuntimePlatform.Android)
                    {
                        tmpZoom = delta.x - delta.y;
                    }
                    else
                    {
                        tmpZoom = delta.x + delta.y;
                    }
                    // Scales by frame time and 0.001. A 1000 px/s spread at 60 fps gives about
                    // 0.0167 before the dead zone.
                    tmpZoom *= Time.deltaTime * ZoomConversionTouch;

                    // The dead zone pulls the value toward zero by ZoomSpeedOffsetTouch without
                    // ever flipping its sign.
                    if (tmpZoom > 0)
                    {
                        tmpZoom = Mathf.Max(0, tmpZoom - ZoomSpeedOffsetTouch);
                    }
                    else
                    {
                        tmpZoom = Mathf.Min(0, tmpZoom + ZoomSpeedOffsetTouch);
                    }
                    Zoom = tmpZoom;
                }
            }
            // Listeners are only called on frames with a nonzero drag or zoom.
            if (Drag != Vector2.zero || Zoom != 0)
            {
                if (OnDragZoomDelegate != null)
                {
                    OnDragZoomDelegate(Drag, Zoom, PointerPos);
                }
            }
        }

        private void UpdateRayHover()
        {
            if (!GetCanRayCastScene()) return;
            RayHover(RayHitFar);
        }

        /// <summary>
        /// Hover uses only the far hit. A miss unhovers the current preview, while hits on other
        /// layers leave the hover unchanged. HoveredPreview is not cleared, so on every frame with
        /// no hit the last preview receives OnUnHover(false) again.
        /// </summary>
        private void RayHover(RaycastHit rayHit)
        {
            //hit element
            if (rayHit.collider == null)
            {
                UnhoverPreviewGeometry();
                return;
            }

            int layerHit = rayHit.collider.gameObject.layer;

            if (layerHit == (int)BaseIgLayers.ProjectPreviewGeometry)
            {
                //get project instance
                HoveredProjectInstance = rayHit.collider.transform.GetComponentInParent<ProjectInstance>();
                // The collider must sit under a ProjectInstance; otherwise this line throws.
                PreviewGeometry previewGeo = HoveredProjectInstance.GetProjectController().PreviewGeometry;
                // Moving to a different preview sends OnUnHover(false) to the old one before the
                // new one receives OnUnHover(true).
                if (previewGeo != HoveredPreview) UnhoverPreviewGeometry();
                HoveredPreview = previewGeo;
                HoveredPreview.OnUnHover(true);
            }
        }

        private void UpdateRayClick()
        {
            // A click is tested against both the close and the far hit, so one click can act on an
            // icon and on a pin at once.
            if (ClickDown && GetCanRayCastScene())
            {
                RayClick(RayHitClose);
                RayClick(RayHitFar);
            }
            if (CheckVR)
            {
                RayUpdateVR();
            }
        }

        private void RayClick(RaycastHit rayHit, bool isVR = false)
        {
            if (rayHit.collider == null)
            {
                return;
            }

            // Components are fetched by layer, so any object on one of these layers must carry the
            // matching PopupIcon, SectionIcon or ProjectPin component.
            switch (rayHit.collider.gameObject.layer)
            {
                case (int)BaseIgLayers.PopupIcon:
                    if (CheckPopups) PopupInterf.OpenMiniPopup(rayHit.collider.gameObject.GetComponent<PopupIcon>().GetData());
                    break;
                case (int)BaseIgLayers.SectionIcon:

                    if (CheckSections) rayHit.collider.gameObject.GetComponent<SectionIcon>().OnClick();
                    break;
                case (int)BaseIgLayers.ProjectPin:
                    // The ProjectPin component sits three transform levels above the collider that
                    // was hit.
                    Transform pinTrans = rayHit.collider.transform.parent.parent.parent;
                    var projMetadata = pinTrans.GetComponent<ProjectPin>().GetProjectMetadata().ToProjectInstanceMetadata(ProjectVersionType.Live);
                    ProjectInfoTab.Instance.OpenProjectInfo(projMetadata);
                    // Only VR clicks also start loading the pin's live project.
                    if (isVR)
                    {
                        StartCoroutine(LoadProjectXR(pinTrans.GetComponent<ProjectPin>()));
                    }
                    break;
                case (int)BaseIgLayers.ProjectPreviewGeometry:
                    // Uses the HoveredProjectInstance set by the most recent hover over preview
                    // geometry.
                    if (HoveredPreview != null)
                    {
                        ProjectInfoTab.Instance.OpenProjectInfo(HoveredProjectInstance.GetProjectData());
                    }
                    break;
            }
        }

        private System.Collections.IEnumerator LoadProjectXR(ProjectPin pin)
        {
            // XR stays disabled while the pin's load coroutine runs and is switched back on once
            // it completes.
            UnityEngine.XR.XRSettings.enabled = false;
            yield return StartCoroutine(pin.Load(PinLoadState.Live));
            UnityEngine.XR.XRSettings.enabled = true;
        }

        private void RayUpdateVR()
        {
            for (int i = 0; i < CurrentVRPointers.Length; i++)
            {
                HoveredVrUiElementOld[i] = HoveredVrUiElement[i];

                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                Ray ray = new Ray(CurrentVRPointers[i].position, CurrentVRPointers[i].forward);
                RaycastHit raycast;
                // Rays reach up to 5000 units and only hit the UI layer. The element under each
                // pointer is stored at that pointer's index.
                if (Physics.Raycast(ray, out raycast, 5000, 1 << (int)BaseIgLayers.UI))
                {
                    switch (raycast.collider.gameObject.layer)
                    {
                        case (int)BaseIgLayers.UI:
                            HoveredVrUiElement[i] = raycast.transform.gameObject;
                            break;
                        default:
                            HoveredVrUiElement[i] = null;
                            break;
                    }
                }
                else
                {
                    HoveredVrUiElement[i] = null;
                }
                //update event Pointer
                if (HoveredVrUiElement[i] != HoveredVrUiElementOld[i])
                {
                    if (HoveredVrUiElementOld[i] != null)
                    {
                        ExecuteEvents.Execute(HoveredVrUiElementOld[i], pointerEventData, ExecuteEvents.pointerExitHandler);
                    }
                    if (HoveredVrUiElement[i] != null)
                    {
                        ExecuteEvents.Execute(HoveredVrUiElement[i], pointerEventData, ExecuteEvents.pointerEnterHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on button release and uses the far mask only, so VR clicks reach pins and preview
        /// geometry but not icons.
        /// </summary>
        private void RayClickVR()
        {
            for (int i = 0; i < CurrentVRPointers.Length; i++)
            {
                Ray ray = new Ray(CurrentVRPointers[i].position, CurrentVRPointers[i].forward);
                RaycastHit hitfar = RaycastFar(ray, LayerMaskFar);
                RayClick(hitfar, true);
            }
        }

        private void UnhoverPreviewGeometry()
        {
            if (HoveredPreview != null) HoveredPreview.OnUnHover(false);
        }
        #endregion

        #region Public Functions
        public static void StartStopPopup(bool doStart)
        {
            WorldReference.CheckPopups = doStart;
        }
        public static void StartStopSection(bool doStart)
        {
            WorldReference.CheckSections = doStart;
        }

        public static void StartStopProjectPins(bool doStart)
        {
        }

        /// <summary>
        /// Must be called before any VR button event. It sizes both hover arrays to the pointer
        /// count, and the controller IDs passed to EventVrButtonDown or EventVrButtonUp index into
        /// those arrays.
        /// </summary>
        public static void StartVR(Transform[] vrPointers)
        {
            WorldReference.CurrentVRPointers = vrPointers;
            WorldReference.HoveredVrUiElement = new GameObject[vrPointers.Length];
            WorldReference.HoveredVrUiElementOld = new GameObject[vrPointers.Length];
            WorldReference.CheckVR = true;
        }
        public static void StopVR()
        {
            WorldReference.CheckVR = false;
        }
        #endregion

        #region VR Interface
        public static void EventVrButtonDown(int controllerID)
        {
            if (WorldReference.HoveredVrUiElement[controllerID] != null)
            {
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(WorldReference.HoveredVrUiElement[controllerID], pointerEventData, ExecuteEvents.pointerDownHandler);
            }
        }
        /// <summary>
        /// Sends pointer up and then click to the hovered UI element. It then casts a scene click
        /// from every VR pointer, not only the released one.
        /// </summary>
        public static void EventVrButtonUp(int controllerID)
        {
            if (WorldReference.HoveredVrUiElement[controllerID] != null)
            {
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(WorldReference.HoveredVrUiElement[controllerID], pointerEventData, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(WorldReference.HoveredVrUiElement[controllerID], pointerEventData, ExecuteEvents.pointerClickHandler);
            }
            WorldReference.RayClickVR();
        }
        #endregion
    }
}
