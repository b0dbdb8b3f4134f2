/*
 * Singleton that holds an edit-mode flag and reopens projects through FreeRoamManager with the
 * Update version type. OpenProjectInEditMode sets the flag, closes the editor info panel and opens
 * the given project. CloseEditMode clears the flag and reopens the currently focused project.
 */
using System.Collections;
using Quamelor.MilaLin.World;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;

namespace Quamelor.MilaLin.UI.Edit {
    public class EditMode : MonoBehaviour
    {
        private static EditMode _inst;
        public static EditMode Instance
        {
            get
            {
                // Finds an existing EditMode in the scene; if there is none, the next check
                // creates a new GameObject that carries one.
                if (!_inst)
                {
                    _inst = FindObjectOfType<EditMode>();
                }
                if (!_inst)
                {
                    _inst = new GameObject(typeof(EditMode).ToString()).AddComponent<EditMode>();
                }

                return _inst;
            }
        }
        
        /// <summary>
        /// Unity's overloaded bool conversion means a destroyed instance also reads as absent.
        /// </summary>
        public static bool GetHasInstance ()
            => !(!_inst);

        protected bool IsEnabled;

        public bool GetIsEnabled ()
            => IsEnabled;

        public IEnumerator OpenProjectInEditMode (Id<ProjectId> projectId)
        {
            // Set before the project opens, so GetIsEnabled is already true while the project
            // loads.
            IsEnabled = true;

            EditorInterface.Instance.InfoPanel.ClosePanel();
            
            yield return StartCoroutine(FreeRoamManager.Instance.OpenProject(projectId, ProjectVersionType.Update));
        }

        public IEnumerator CloseEditMode ()
        {
            IsEnabled = false;

            yield return FreeRoamManager.Instance.OpenProject(ProjectFocus.Instance.GetFocussedProjectId(), ProjectVersionType.Update);
        }
    }
}
