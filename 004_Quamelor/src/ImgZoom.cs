/*
 * Shows a texture in a zoom popup that the pointer can pan and zoom, and that closes on a single
 * click-up. OpenZoom goes through a static reference to the last awoken instance, which activates
 * the popup, resets the image rect and sets the texture and aspect ratio. Awake subscribes to the
 * shared pointer check's click-up and drag-zoom events, and OnDestroy removes those subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using Quamelor.MilaLin;
using Quamelor.BaseDALMERA.UI;

public class ImgZoom : MonoBehaviour
{
    [Header("Connections")]
    public GameObject     ZoomPopup;
    public RawImage       Img;
    public AspectRatioFitter Aspect;
    private RectTransform ImgRect;
    /// <summary>
    /// Set in Awake, and OpenZoom goes through it, so an instance must have awoken first.
    /// </summary>
    private static ImgZoom WorldRef;

    [Header("Stats")]
    protected bool IsAwoken;
    /// <summary>
    /// Set when an image opens, so the next single click-up only clears it and the click-up after
    /// that closes the popup.
    /// </summary>
    private bool SkipClose;
    private float DragSpeed = 20;
    private float ZoomSpeed = 1f;
    private float MinZoom = 0.3f;
    private float MaxZoom = 20f;
    private float CurrentScale = 1f;

    protected void Awake ()
    {
        if (IsAwoken)
        {
            return ;
        }
        IsAwoken = true;
        WorldRef        = this;
        ImgRect = Img.gameObject.GetComponent<RectTransform>();

        // The drag-zoom event exists only on PointerCheck, so the shared instance must be one or
        // the cast throws.
        BasePointerCheck.Instance.OnClickUpSingleDelegate += OnClickUpSingle;
        ((PointerCheck)BasePointerCheck.Instance).OnDragZoomDelegate += OnDragZoom;
    }

    private void OnDestroy ()
    {
        // Unsubscribes only while the pointer instance still exists.
        if (BasePointerCheck.GetHasInstance())
        {
            BasePointerCheck.Instance.OnClickUpSingleDelegate -= OnClickUpSingle;
            ((PointerCheck)BasePointerCheck.Instance).OnDragZoomDelegate -= OnDragZoom;
        }
    }

    public void OnClickUpSingle (bool upOnInterface, bool downOnInterface, bool isDragging) 
    {
        if (SkipClose)
        {
            SkipClose = false;
        }
        else
        {
            ZoomPopup.SetActive(false);
        }
    }

    public void OnDragZoom(Vector2 drag, float zoom, Vector3 pointerPos) 
    {
        // Handle Drag
        ImgRect.localPosition += new Vector3(drag.x, drag.y, 0) * DragSpeed;

        // Handle Zoom
        if (zoom != 0) {            
            float origZoom = CurrentScale;
            // Example: at scale 1, a zoom of 0.1 gives mod 1.1 and a new scale of 1.1, which is
            // then held between 0.3 and 20.
            float mod = 1 + (zoom * ZoomSpeed);
            CurrentScale *= mod;
            CurrentScale = Mathf.Clamp(CurrentScale, MinZoom, MaxZoom);
            // This is the ratio actually applied after clamping; at a limit it is 1, and the
            // position is left unchanged.
            float relScale = CurrentScale / origZoom;

            ImgRect.localScale = Vector3.one * CurrentScale;

            Vector3 diff = pointerPos - ImgRect.position;
            // Moves the image so the point under the pointer stays put: with diff (100,0) and
            // relScale 1.1, the rect shifts 10 units left.
            ImgRect.position = ImgRect.position - (diff * relScale - diff);
        }
    }


    private void ResetPopupRect ()
    {
        ImgRect.localScale    = Vector3.one;
        ImgRect.localPosition = Vector3.zero;

        ImgRect.anchorMin = Vector2.zero;
        ImgRect.anchorMax = Vector2.one;

        ImgRect.offsetMin = Vector2.zero;
        ImgRect.offsetMax = Vector2.one;

        CurrentScale = 1f;
    }

    public static void OpenZoom (Texture tex)
    {
        WorldRef.SetImg(tex);
    }

    private void SetImg (Texture tex)
    {
        ZoomPopup.SetActive(true);
        ResetPopupRect();
        Img.texture = tex;
        // Float division, so a 1920x1080 texture gives about 1.78 rather than the integer 1.
        Aspect.aspectRatio = tex.width / (float) tex.height;
        SkipClose = true;
    }
}
