/*
 * Shows the available vistas as a list of buttons and lets the user make one of them active. SetUp
 * subscribes to VistaLocationAdmin's enter, leave and change events. Each of those rebuilds the
 * list only while this screen is showing, which is tracked by UiDescription being non-null.
 * Building the list clears the panel and the button map, then adds one button per vista and marks
 * the active vista with a different glyph. It records the vista behind each button so that a click
 * can make it active.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.Data;
namespace Quamelor.ArchDALMERA.UI
{
    public class Vista_UI : BaseListUI
    {
        #region Data

        /// <summary>
        /// Cached singleton, filled on demand by the Instance property.
        /// </summary>
        private static Vista_UI _inst;
        protected Project.ProjectInstance ProjectInstance;
        /// <summary>
        /// Filled for each button while the list is built and emptied by Clear, so it holds only
        /// the buttons currently shown.
        /// </summary>
        protected IdDictionary<ButtonId, IVistaInstance> VistasByButton = new IdDictionary<ButtonId, IVistaInstance>();
        protected int CurrentVistaIndex = 0;
        #endregion

        #region UI Controls
        protected ListDisplay UiDescription;
        #endregion

        #region Unity functions

        #region Settup
        public static Vista_UI Instance
        {
            get
            {
                // Uses UnityEngine.Object's bool conversion, so a destroyed instance counts as
                // missing and is looked up again.
                if (_inst == false)
                {
                    // Search scene
                    _inst = FindObjectOfType<Vista_UI>();
                }
          
                // If the scene has none, a new GameObject named after the type is created with the
                // component attached.
                if (_inst == false)
                {
                    // Create new instance
                    _inst = (new GameObject(typeof(Vista_UI).ToString())).AddComponent<Vista_UI>();
                }

                return _inst;
            }
        }
      
        /// <summary>
        /// Only reports whether Instance has already cached an object; it neither searches the
        /// scene nor creates one.
        /// </summary>
        public static bool GetHasInstance()
        {
            return _inst != null;
        }

        public override bool SetUp(IListPanel listPanel)
        {
            // If the base set-up fails, nothing is subscribed and false is returned.
            if (!base.SetUp(listPanel))
                return false;

            {
                VistaLocationAdmin vistaLocationAdmin = VistaLocationAdmin.Instance;
                vistaLocationAdmin.OnEnterVista_Delegate += OnEnterVista;
            }

            {
                VistaLocationAdmin vistaLocationAdmin = VistaLocationAdmin.Instance;
                vistaLocationAdmin.OnLeaveVista_Delegate += OnLeaveVista;
            }

            {
                VistaLocationAdmin vistaLocationAdmin = VistaLocationAdmin.Instance;
                vistaLocationAdmin.OnVistasChange_Delegate += OnVistasChange;
            }


            return true;
        }

        /// <summary>
        /// Rebuilds only while the list is shown, so a closed screen is not reopened by vista
        /// events.
        /// </summary>
        protected void OnEnterVista(IVistaInstance vista)
        {
            if (GetIsActiveScreen())
            {
                ShowScreen_Main();
            }
        }

        protected void OnLeaveVista(IVistaInstance vista)
        {
            if (GetIsActiveScreen())
            {
                ShowScreen_Main();
            }
        }

        protected void OnVistasChange()
        {
            if (GetIsActiveScreen())
            {
                ShowScreen_Main();
            }
        }
        #endregion

        #region Interaction

        protected void OnClickNext()
        {
            MoveToVista_Next();
        }

        protected void OnClickLast()
        {
            MoveToVista_Last();
        }

        /// <summary>
        /// Ignores buttons not in the current map, such as buttons from an earlier build.
        /// </summary>
        protected void OnClickVistaButton(Id<ButtonId> button)
        {
            if (!VistasByButton.ContainsKey(button))
                return;

            VistaLocationAdmin.Instance.SetActiveVista(VistasByButton.GetId(button));
        }
        #endregion

        #endregion

        #region UI Management

        #region Show

        private void ShowScreen_Main()
        {
            // Clears first, so the button map holds only the buttons from this build.
            Clear();

            // Setting UiDescription marks the screen as active for GetIsActiveScreen.
            UiDescription = ListPanel.GetSpawner(ListPanelAreaType.Selected).AddText("Wählen Sie zwischen verschiedenen Standpunkten im Projekt", 0f, 0f);
            ListPanel.GetSpawner(ListPanelAreaType.Selected).AddSpacer();

            List<IVistaInstance> displayedVistas = VistaLocationAdmin.Instance.GetAvaillableVistas();
            IVistaInstance currentVista = VistaLocationAdmin.Instance.GetActiveVista();

            for (int currIndex = 0; currIndex < displayedVistas.Count; currIndex++)
            {
                string displayName = VistaLocationAdmin.Instance.GetDisplayName_OfVista(displayedVistas[currIndex]);
                // The active vista gets the first glyph and every other vista gets the second;
                // each button reports its click to OnClickVistaButton.
                ListButton buttonObject = ListPanel.GetSpawner(ListPanelAreaType.Selected).AddButton(
                    (displayedVistas[currIndex] == currentVista) ? ("\uF192") : ("\uF111"),
                    displayName,
                    null,
                    OnClickVistaButton
                );
                VistasByButton.Add(buttonObject.GetId(), displayedVistas[currIndex]);
            }
        }

        #endregion

        protected void Clear()
        {
            // Nulling UiDescription marks the screen as inactive, so vista events stop rebuilding
            // it.
            UiDescription = null;
            VistasByButton.Clear();
            ListPanel.ClearPanel();
        }

        public void Open()
        {
            ShowScreen_Main();
        }

        public void Close()
        {

        }

        #endregion

        #region manipulation Methods

        #region Move to Vistas

        public void MoveToVista_Next()
        {

            CurrentVistaIndex++;
            MoveToVista(CurrentVistaIndex);
        }

        public void MoveToVista_Last()
        {
            CurrentVistaIndex--;
            MoveToVista(CurrentVistaIndex);
        }

        public void MoveToVista_First()
        {
            MoveToVista(0);
        }

        public void MoveToVista_VeryLast()
        {
            DBug.NOT_YET_IMPLEMENTED();
        }

        public void MoveToVista(int listIndex)
        {
            DBug.NOT_YET_IMPLEMENTED();
        }

        #endregion

        #endregion

        #region Get/Set methods
        /// <summary>
        /// The screen counts as active exactly while ShowScreen_Main's description text is held,
        /// that is, between a build and the next Clear.
        /// </summary>
        public bool GetIsActiveScreen()
        {
            return UiDescription != null;
        }

        #endregion


    }
}
