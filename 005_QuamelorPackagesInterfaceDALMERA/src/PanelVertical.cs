/*
 * Splits the screen between the main view and a vertical panel depending on orientation. In
 * portrait the main rect and the camera viewport take the lower two thirds and the panel the top
 * third. In landscape the panel fills the screen, listed objects are hidden and horizontal
 * clamping is switched on. While visible, Update watches the screen size and re-applies the layout
 * once the size has stayed the same for a frame after a change.
 */
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;

namespace Quamelor.Packages.InterfaceDALMERA
{
    public class PanelVertical : MonoBehaviour
    {
        [Header("Connections")]
        public RectTransform Base_Transform;
        public RectTransform PanelVertical_Transform;
        public BaseClampedPanel WrapperH_Clamping;

        public GameObject[] ObjectsHiddenInLandscape = new GameObject[0];

        [Header("Attributes")]
        public ListSpawner_Collection Spawner;

        protected bool IsVisible;
        protected bool IsInPortraitMode;
        /// <summary>
        /// Starts true so that the first visible frame with an unchanged size already triggers a
        /// layout refresh.
        /// </summary>
        protected bool ResolutionIsChanging = true;

        protected int OldWidth, OldHeight;



        /// <summary>
        /// Portrait is chosen only when height exceeds width; a square screen counts as landscape.
        /// </summary>
        public bool GetDesiresPortraitMode()
        {
            return Screen.height > Screen.width;
        }
        public ListSpawner_Collection GetSpawner()
        {
            return Spawner;
        }



        protected void Awake()
        {
            OldWidth = Screen.width;
            OldHeight = Screen.height;
        }

        private void Update()
        {
            if (!IsVisible) return;

            var newWidth = Screen.width;
            var newHeight = Screen.height;

            // Example: going from 800x600 to 600x800, the first frame sees a change and sets the
            // flag; the next frame sees 600x800 again, clears the flag and refreshes once.
            if (ResolutionIsChanging && newHeight == OldHeight && newWidth == OldWidth)
            {
                ResolutionIsChanging = false;

                RefreshLayout();
            }
            else
            {
                ResolutionIsChanging = newHeight != OldHeight || newWidth != OldWidth;
            }

            OldWidth = newWidth;
            OldHeight = newHeight;
        }

        public void RefreshLayout()
        {
            // Hiding then showing re-reads the orientation; nothing happens while hidden.
            if (!IsVisible) return;

            // Simply redo hiding & showing of this
            SetVisibility(false);
            SetVisibility(true);
        }

        protected void SetVisibility(bool doShow)
        {
            DBug.Log(doShow);

            if (doShow == IsVisible) return;

            // The hide is chosen from the mode stored when showing, before IsInPortraitMode is
            // re-evaluated, so after an orientation switch the old layout is undone first.
            if (IsVisible)
            {
                if (IsInPortraitMode)
                { Hide_Portrait(); }
                else
                { Hide_Landscape(); }
            }

            IsVisible = doShow;

            if (doShow)
            {
                IsInPortraitMode = GetDesiresPortraitMode();

                if (IsInPortraitMode)
                { Show_Portrait(); }
                else
                { Show_Landscape(); }
            }
        }
        protected void Show_Portrait()
        {
            DBug.Log();

            Base_Transform.anchorMin = new Vector2(0, 0);
            Base_Transform.anchorMax = new Vector2(1, 0.666f);

            PanelVertical_Transform.gameObject.SetActive(true);

            PanelVertical_Transform.anchorMin = new Vector2(0, 0.666f);
            PanelVertical_Transform.anchorMax = new Vector2(1, 1);

            // The camera viewport matches the main transform's 0.666 height so the scene renders
            // only beneath the panel.
            CameraAdmin.Instance.SetViewportRect(new Rect(Vector2.zero, new Vector2(1, 0.666f)));
        }
        protected void Hide_Portrait()
        {
            DBug.Log();

            Base_Transform.anchorMin = new Vector2(0, 0);
            Base_Transform.anchorMax = new Vector2(1, 1);

            PanelVertical_Transform.gameObject.SetActive(false);

            CameraAdmin.Instance.SetViewportRect(new Rect(Vector2.zero, new Vector2(1, 1)));
        }

        protected void Show_Landscape()
        {
            DBug.Log();

            PanelVertical_Transform.gameObject.SetActive(true);

            PanelVertical_Transform.anchorMin = new Vector2(0, 0);
            PanelVertical_Transform.anchorMax = new Vector2(1, 1);

            foreach (var child in ObjectsHiddenInLandscape)
                child.SetActive(false);
            WrapperH_Clamping.enabled = true;
        }
        protected void Hide_Landscape()
        {
            DBug.Log();

            PanelVertical_Transform.gameObject.SetActive(false);

            foreach (var child in ObjectsHiddenInLandscape)
                child.SetActive(true);
            WrapperH_Clamping.ClearClamping();
            WrapperH_Clamping.enabled = false;
        }

        public void ShowHide(bool doShow)
        {
            DBug.Log(doShow);

            SetVisibility(doShow);
        }
    }
}
