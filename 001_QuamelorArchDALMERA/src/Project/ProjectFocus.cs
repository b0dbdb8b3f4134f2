/*
 * Holds the one project instance that currently has focus, together with its metadata, and
 * notifies listeners when focus changes. The Instance accessor finds an existing ProjectFocus in
 * the scene or creates a GameObject for one on first use. FocusProject unfocuses the previous
 * project first. It then stores the new project, fetches its metadata, calls OnFocus with the
 * editable flag and raises the focus delegate.
 */
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
namespace Quamelor.ArchDALMERA.Project
{


    public class ProjectFocus : MonoBehaviour
    {
        private static ProjectFocus _inst;
        protected bool IsAwoken;
        private ProjectInstance FocussedProject;
        private ProjectInstanceMetadata FocussedProjectMetadata;
        public SetProjectInstance OnFocusProjectDelegate;
        public Raise OnUnfocusProjectDelegate;

        public static ProjectFocus Instance
        {
            get
            {
                // Unity's bool conversion also treats a destroyed component as missing, so a stale
                // reference is searched for again or replaced.
                if (!_inst)
                {
                    _inst = (ProjectFocus)FindObjectOfType(typeof(ProjectFocus));
                }

                if (!_inst)
                {
                    GameObject go = new GameObject(typeof(ProjectFocus).ToString());
                    _inst = go.AddComponent<ProjectFocus>();
                }
                return (_inst);
            }
        }

        // Checker
        public static bool GetHasInstance()
        {
            // Checks only the cached field and, unlike Instance, never searches for or creates an
            // instance.
            return (_inst != null);
        }
        public bool GetHasFocussedProject()
        {
            return (FocussedProject != null);
        }

        public ProjectInstance GetFocussedProject()
        {
            return (FocussedProject);
        }

        public ProjectInstanceMetadata GetFocussedProjectMetadata()
        {
            return FocussedProjectMetadata;
        }
        public Id<ProjectId> GetFocussedProjectId()
        {
            // Needs a focused project, because the metadata is null until FocusProject runs and
            // after UnfocusProject.
            return FocussedProjectMetadata.GetId();
        }
        public void UnfocusProject()
        {
            if (GetHasFocussedProject())
            {
                FocussedProject.OnUnFocus();
            }
            // The unfocus delegate fires even when nothing was focused, because FocusProject
            // always calls this method, so listeners must allow that case.
            if (OnUnfocusProjectDelegate != null)
            {
                OnUnfocusProjectDelegate.Invoke();
            }
            FocussedProject = null;
            FocussedProjectMetadata = null;
        }
        public void FocusProject(ProjectInstance project, bool editable = false)
        {
            DBug.Log(string.Empty, classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectFocus::FocusProject", VerbosityLevel.Default);
            // Focusing the same project again returns early, so a different editable flag has no
            // effect in that case.
            if (FocussedProject == project)
            {
                DBug.Log("Project already focused", classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectFocus::FocusProject", VerbosityLevel.Secondary);
                return;
            }
            // The old project gets OnUnFocus, and listeners hear the unfocus, before the new
            // project is stored.
            UnfocusProject();
            FocussedProject = project;
            FocussedProjectMetadata = FocussedProject.GetProjectData();
            FocussedProject.OnFocus(editable);
            if (OnFocusProjectDelegate != null)
            {
                OnFocusProjectDelegate.Invoke(FocussedProject);
            }
        }
    }
}
