/*
 * Keeps the hovered and the selected info records and decides which of them the shared info panel
 * shows, with hover taking priority over selection. Each setter moves the current value into its
 * "old" field before storing the new one and then calls ApplyInfo, which compares current and old
 * values to skip panel updates that would show the same thing again. When neither record is set
 * the panel layer is cleared rather than closed. Entering a different node type clears the
 * selection and closes the panel.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Prirevo.ProjectUtil;
using EditorInterface = Quamelor.Packages.InterfaceDALMERA.EditorInterface;

namespace Quamelor.MilaLin.UI
{
    public class InfoTabAdmin : MonoBehaviour
    {

        //////////////////////////////////////

        // PROPERTIES

        protected InfoData SelectedInfo;
        protected InfoData SelectedInfoOld;
        protected InfoData HoveredInfo;
        protected InfoData HoveredInfoOld;

        /// <summary>
        /// Backing field for the lazily resolved instance; the getter first looks for an existing
        /// component in the scene and only creates a new GameObject named after the type when none
        /// is found.
        /// </summary>
        private static InfoTabAdmin _inst;
        public static InfoTabAdmin Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<InfoTabAdmin>(); }
                if (!_inst) { _inst = new GameObject(typeof(InfoTabAdmin).ToString()).AddComponent<InfoTabAdmin>(); }
                return _inst;
            }
        }


        //////////////////////////////////////
        // GENERAL METHODS

        protected void Awake()
        {
            // Events
            ViewerNodeMovement.Instance.OnEnterDifferentNodeTypeDelegate += OnEnterDifferentNodeType;
        }

        protected void OnDestroy()
        {
            // Cleanup
            if (ViewerNodeMovement.GetHasInstance() == false) { return; }
            // Reached only when a ViewerNodeMovement exists, so teardown does not go through its
            // Instance getter when there is none.
            ViewerNodeMovement.Instance.OnEnterDifferentNodeTypeDelegate -= OnEnterDifferentNodeType;
        }

        protected void OnEnterDifferentNodeType(UiNodeType type)
        {
            // Calling without an argument sets the selection to null, so ApplyInfo falls back to
            // the hover or clears the layer before the panel is closed.
            SetSelectedInfo();
            EditorInterface.EditorInterface.Instance.InfoPanel.ClosePanel();
        }

        /// <summary>
        /// Example: with selection S shown and hover A ending, SetHoveredInfo(null) leaves
        /// HoveredInfo null and HoveredInfoOld A, so the selection branch runs and S is shown again
        /// because HoveredInfoOld is not null.
        /// </summary>
        protected void ApplyInfo()
        {
            DBug.Log(string.Empty);
            
            // Hover has priority over Selection
            if (HoveredInfo != null)
            {
                // Skip redundant hover
                if (HoveredInfo == HoveredInfoOld) { return; }

                ApplyInfo(HoveredInfo);
                return;
            }

            if (SelectedInfo != null)
            {
                // Case 1: Selecting onto metadata that was hovered over before     
                // Case 2: Hovering away from metadata that is selected  
                if (HoveredInfoOld != null || SelectedInfo != SelectedInfoOld)
                {
                    ApplyInfo(SelectedInfo);
                }

                // When neither case holds the panel already shows the selection, so nothing is
                // redrawn.
                return;
            }

            // Reached only with no hover and no selection.
            ClearInfo();
        }

        protected void ApplyInfo(InfoData info)
        {
            DBug.Log(info);
            EditorInterface.EditorInterface.Instance.InfoPanel.ShowPanel(info);
        }

        protected void ClearInfo()
        {
            EditorInterface.EditorInterface.Instance.InfoPanel.ClearLayer();
        }


        //////////////////////////////////////

        // SET/GET

        public void SetHoveredInfo(InfoData info = null)
        {
            // The old value must be captured before the overwrite, because ApplyInfo compares the
            // two to detect a redundant hover.
            HoveredInfoOld = HoveredInfo;
            HoveredInfo = info;
            ApplyInfo();
        }

        public void SetSelectedInfo(InfoData info = null)
        {
            if (info != null)
            {
                DBug.Log(info.ToString());    
            }
            else
            {
                DBug.Log("Info is null");
            }

            // Same ordering as in SetHoveredInfo: the previous selection is kept so ApplyInfo can
            // tell whether the selection changed.
            SelectedInfoOld = SelectedInfo;
            SelectedInfo = info;
            ApplyInfo();
        }

    }
}
