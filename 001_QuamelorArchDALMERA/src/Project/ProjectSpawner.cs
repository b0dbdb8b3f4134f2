/*
 * Finds or creates a single ProjectSpawner in the scene and offers static helpers around project
 * instances. AddProject creates a named GameObject with a ProjectInstance, and FindProject looks
 * one up by id and optional version. The remove methods run each instance's Remove(false) as
 * coroutines hosted on the spawner. It also supplies a default thumbnail and a preview shader with
 * a fallback.
 */
using System.Collections;
using System.Collections.Generic;

using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA;
using System;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchStructureDALMERA;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// Spawns projects on demand
    /// </summary>
    public class ProjectSpawner : MonoBehaviour
    {
        [Header("Resources")]
        public Texture2D DefaultThumb;

        public Shader PreviewModelShader;

        protected bool IsSetUp = false;
        protected bool IsAwoken = false;

        private static ProjectSpawner _inst;
        /// <summary>
        /// Returns the cached spawner, else the first one found in the scene, else a new GameObject
        /// named after the type. Unity's bool check also treats a destroyed spawner as missing.
        /// </summary>
        public static ProjectSpawner Instance
        {
            get
            {
                if (!_inst)
                    _inst = FindObjectOfType<ProjectSpawner>();

                if (!_inst)
                    _inst = new GameObject(typeof(ProjectSpawner).ToString()).AddComponent<ProjectSpawner>();

                return _inst;
            }
        }

        public static Texture2D GetDefaultThumb()
        {
            return Instance.DefaultThumb;
        }

        /// <summary>
        /// Create a project on demand
        /// </summary>
        /// <param name="projectData">The project metadata</param>
        /// <param name="pathLocalRoot"></param>
        public static void AddProject(ProjectInstanceMetadata projectData, string pathLocalRoot, Transform sceneParent = null, SetProjectInstance projectLink = null)
        {
            GameObject go = new GameObject(projectData.Id.ToString() + "_Project_" + projectData.Version.ToString());
			ProjectInstance projectInstance = go.AddComponent<ProjectInstance>();

            if(sceneParent != null) {
                go.transform.SetParent(sceneParent, false);
            }

            projectInstance.SetUp(projectData, pathLocalRoot);

            if(projectLink != null) {
                projectLink(projectInstance);
            }
        }

        /// <summary>
        /// Remove all projects from scene
        /// </summary>
        public static IEnumerator RemoveAllProjects()
        {
            ProjectInstance[] allProjectInstances = FindObjectsOfType<ProjectInstance>();
            ParallelCoroutine parallelCoroutine = new ParallelCoroutine(Instance);

            // Remove all projects parallel
            for(int i = allProjectInstances.Length - 1; i >= 0; i--) {
                if(allProjectInstances != null) {
                    parallelCoroutine.StartCoroutine(allProjectInstances[i].Remove(false));
                }
            }

            yield return parallelCoroutine.WaitForAllCoroutines(0.1f, 0.2f);
        }

        /// <summary>
        /// Logs a warning and ends if no matching project is found; otherwise it waits for that
        /// instance's removal.
        /// </summary>
        public static IEnumerator RemoveProject(Id<ProjectId> projectId, ProjectVersionType version = 0)
        {
            // Get project instance
            ProjectInstance pi = FindProject(projectId, version);

            if(pi == null) {
                DBug.Log("Couldn't find ProjectId: " + projectId.ToString(), VerbosityLevel.WARNINGS);
                yield break;
            }

            DBug.Log(projectId.ToString(), VerbosityLevel.DEVELOPMENT);
            yield return Instance.StartCoroutine(pi.Remove(false));
        }

        /// <summary>
        /// Scans from the end of the array and returns the first instance whose id matches and
        /// whose version matches, or any version when None is requested. Returns null when nothing
        /// matches.
        /// </summary>
        public static ProjectInstance FindProject(Id<ProjectId> projectId, ProjectVersionType version = 0)
        {
            ProjectInstance[] allProjectInstances = FindObjectsOfType<ProjectInstance>();

            for(int i = allProjectInstances.Length - 1; i >= 0; i--) {
                ProjectInstanceMetadata projectInstanceData = allProjectInstances[i].GetProjectData();
                if(projectInstanceData.Id == projectId) {
                    if(version == ProjectVersionType.None || projectInstanceData.Version == version) {
                        return allProjectInstances[i];
                    }
                }
            }

            return null;
        }

        public static Shader GetPreviewModelShader()
        {
            if(Instance.PreviewModelShader != null) {
                return Instance.PreviewModelShader;
            }

            // Falls back to Unity's built-in Standard shader when no preview shader is assigned.
            return Shader.Find("Standard");
        }
    }
}
