/*
 * Startup sequence for the viewer. LoadViewer shows the loading screen, yields once, and sets up
 * geo placement, characters and the editor interface. It then waits for FreeRoamManager to set up
 * with the current project metadata, sets up node movement, selects first-person technology and
 * stops loading. Node movement must come last because its SetUp starts the first World entry at
 * once.
 */
using System.Collections;
using Prirevo.ProjectUtil;
using UnityEngine;
using Quamelor.WebAssetDALMERA.WebMaterials;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.MilaLin.UI;
using Quamelor.MilaLin.World;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;

namespace Quamelor.MilaLin.Viewer {
    public class MainUi : MonoBehaviour
    {
        private static MainUi _inst;
        public static MainUi Instance {
            get {
                if (!_inst) {
                    _inst = FindObjectOfType<MainUi>();
                }
                if (!_inst) {
                    _inst = new GameObject(typeof(MainUi).ToString()).AddComponent<MainUi>();
                }

                return _inst;
            }
        }

        public RectTransform          InterfaceHolder;
        private ProjectMetadata CurrentProjectData;

        #region Load
        public IEnumerator LoadViewer () 
        {
            DBug.Log(string.Empty, "Viewer::LoadViewer", VerbosityLevel.Verbose);
            BaseLoadingScreen.Instance.gameObject.SetActive(true);
            BaseLoadingScreen.Instance.StartLoading("lädt", "ProjectViewer::LoadViewer");
            // Yields before the set-up work so the loading screen can be drawn first.
            yield return new WaitForSeconds(0);

            GeoPlacement.Instance.SetUp();
            CharacterAdmin.Instance.SetUp();

            SetUpInterface();

            yield return StartCoroutine(FreeRoamManager.Instance.SetUp(CurrentProjectData));
            // Runs after FreeRoamManager has finished, because it immediately subscribes to
            // project focus and enters the World.
            ViewerNodeMovement.Instance.SetUp();

            ViewerTechnology.Instance.SetTechnology(ViewerTechnologyType.FirstPerson);

            BaseLoadingScreen.Instance.StopLoading("ProjectViewer::LoadViewer");

            DBug.Log("Done", "Viewer::LoadViewer", VerbosityLevel.Verbose);
        }

        /// <summary>
        /// Shows the editor interface, then sets up the tool singletons; the material browser is
        /// given the tool config panel.
        /// </summary>
        void SetUpInterface ()
        {
            PanelUserFeedback feedback = PanelUserFeedback.Instance;

            EditorInterface.Instance.ShowHide(true);

            ToolHierarchy                     .Instance.SetUp();
            ViewerReminders                   .Instance.SetUp();
            MaterialConfigTab                 .Instance.SetUp();
            WebMaterialBrowser_UI             .Instance.SetUp(EditorInterface.Instance.ToolAdmin.ToolConfigPanel);
        }
        #endregion
    }
}
