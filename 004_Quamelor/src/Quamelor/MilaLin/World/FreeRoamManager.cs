/*
 * Keeps one pin object per project on the geo map, in step with the project cache. SetUp
 * subscribes to the cache's added and removed events. When the geo map is on, it also gathers the
 * accessible and cached project ids into LocalProjects and rebuilds all pins. Later cache events
 * add or remove single ids and pins through coroutines, and RemovingProjects lets an add wait for
 * a removal of the same id. Pins maps each id to its ProjectPin, and OpenProject enters a project
 * through that pin.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;

using Quamelor.ArchStructureDALMERA;

using Prirevo.ProjectUtil;
using Quamelor.ArchDALMERA.Project;

namespace Quamelor.MilaLin.World
{
    public class FreeRoamManager : MonoBehaviour
    {
        /// <summary>
        /// Ids that should have a pin. It may hold an id more than once, as the accessible and
        /// cached lists are joined without a check.
        /// </summary>
        private List<Id<ProjectId>> LocalProjects = new List<Id<ProjectId>>();
        /// <summary>
        /// Ids whose pin is being destroyed right now. AddProject waits until its id leaves this
        /// list.
        /// </summary>
        private List<Id<ProjectId>> RemovingProjects = new List<Id<ProjectId>>();
        private static FreeRoamManager _inst;
        [Header("Connections")]
        public Transform ProjectParent;
        public GameObject PinPrefab;

        IdDictionary<ProjectId, ProjectPin> Pins = new IdDictionary<ProjectId, ProjectPin>();

        public static FreeRoamManager Instance
        {
            get
            {
                if (!_inst)
                {
                    _inst = FindObjectOfType<FreeRoamManager>();
                }

                if (_inst == false)
                {
                    _inst = new GameObject(typeof(FreeRoamManager).ToString()).AddComponent<FreeRoamManager>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// Gives null for an id without a pin, which OpenProject checks for.
        /// </summary>
        public ProjectPin GetPin(Id<ProjectId> projectId)
        {
            return Pins.ContainsKey(projectId) ? Pins.GetId(projectId) : null;
        }

        public IEnumerator SetUp(ProjectMetadata projectData)
        {
            ProjectCache.Instance.OnAddedProjectDelegate += OnAddedProject;
            ProjectCache.Instance.OnRemovedProjectDelegate += OnRemovedProject;

            // With the geo map off, only the event subscriptions are made and no pins are built
            // here.
            if (GeoPlacement.GetGeoMapIsOn())
            {
                LocalProjects = ProjectIndex.Instance.GetAllAccessibleProjects();
                // A project cached on an earlier start (a request's project that was viewed) raises
                // no added event, so the cache's projects get pins as well.
                LocalProjects.AddRange(ProjectCache.Instance.GetCachedProjects());

                yield return StartCoroutine(RefreshPins());
            }
        }

        private void OnDestroy()
        {
            // The handlers are removed only when ProjectCache reports an instance.
            if (ProjectCache.GetHasInstance())
            {
                ProjectCache.Instance.OnAddedProjectDelegate -= OnAddedProject;
                ProjectCache.Instance.OnRemovedProjectDelegate -= OnRemovedProject;
            }
        }

        /// <summary>
        /// Event handlers cannot yield, so each one starts a coroutine and returns at once.
        /// </summary>
        protected void OnAddedProject(Id<ProjectId> projectId)
        {
            DBug.Log(projectId.ToString(), "Quamelor.MilaLin.FreeRoamManager::OnAddedProject", VerbosityLevel.VERBOSE);
            StartCoroutine(AddProject(projectId));
        }


        protected void OnRemovedProject(Id<ProjectId> projectId)
        {
            DBug.Log(projectId.ToString(), "Quamelor.MilaLin.FreeRoamManager::OnRemovedProject", VerbosityLevel.VERBOSE);
            StartCoroutine(RemoveProject(projectId));
        }

        protected IEnumerator AddProject(Id<ProjectId> projectId)
        {
            DBug.Log(projectId.ToString(), "Quamelor.MilaLin.FreeRoamManager::AddProject", VerbosityLevel.VERBOSE);
            BaseLoadingScreen.Instance.StartLoading("lädt", "FreeRoamManager::AddProject");
            // A removal of the same id that still runs ends first, so its pin does not stand in
            // for the new one and its id is not dropped afterwards.
            yield return new WaitWhile(() => RemovingProjects.Contains(projectId));

            // The id is added only once even if the cache reports it again. CreateNewPin also
            // skips an id that already has a pin.
            if (LocalProjects.Contains(projectId) == false)
            {
                LocalProjects.Add(projectId);
            }

            LoadProjectMetadataFromCache(projectId);
            yield return StartCoroutine(CreateNewPin(projectId));

            BaseLoadingScreen.Instance.StopLoading("FreeRoamManager::AddProject");
        }

        protected IEnumerator RemoveProject(Id<ProjectId> projectId)
        {
            DBug.Log(projectId.ToString(), "Quamelor.MilaLin.FreeRoamManager::RemoveProject", VerbosityLevel.VERBOSE);
            BaseLoadingScreen.Instance.StartLoading("lädt", "FreeRoamManager::RemoveProject");

            // The id is marked before the pin is destroyed and unmarked only after it has left
            // LocalProjects, so a waiting AddProject sees the finished state.
            RemovingProjects.Add(projectId);
            yield return StartCoroutine(DestroyPin(projectId));

            // Drops every copy of the id, including duplicates from SetUp.
            LocalProjects.RemoveAll((Id<ProjectId> id) => { return id == projectId; });
            RemovingProjects.Remove(projectId);

            BaseLoadingScreen.Instance.StopLoading("FreeRoamManager::RemoveProject");
        }


        // ######################################################################
        // Project Pin Management
        // ######################################################################

        private IEnumerator RefreshPins()
        {
            // Progress goes to 0, then to 0.4 once the old pins are gone, then to 0.9 once the new
            // ones are built. Every existing pin is destroyed before LocalProjects is turned into
            // new pins.
            BaseLoadingScreen.Instance.StartLoading("aktualisiert", "FreeRoamManager::RefreshPins");
            BaseLoadingScreen.Instance.AddPhase("projekte");
            BaseLoadingScreen.Instance.AddPhase("entfernt projekte");
            BaseLoadingScreen.Instance.SetProgress(0.0f);

            yield return StartCoroutine(DestroyAllPins());

            BaseLoadingScreen.Instance.SetProgress(0.4f);
            BaseLoadingScreen.Instance.AddPhase("erzeugt neue pins");

            yield return StartCoroutine(CreateNewPins());

            BaseLoadingScreen.Instance.SetProgress(0.9f);
            BaseLoadingScreen.Instance.AddPhase("alle pins aktualisiert");
            BaseLoadingScreen.Instance.StopLoading("FreeRoamManager::RefreshPins");
        }

        private IEnumerator DestroyAllPins()
        {
            IdList<ProjectId> ProjectIds = Pins.Keys;

            ParallelCoroutine ParallelCoroutine = new ParallelCoroutine(this);

            foreach (Id<ProjectId> ProjectId in ProjectIds)
            {
                // The pins are removed in parallel, and the wait ends once each DestroyPin has
                // finished.
                ParallelCoroutine.StartCoroutine(DestroyPin(ProjectId));
            }

            yield return ParallelCoroutine.WaitForAllCoroutines(0.1f, 0.2f);
        }

        protected IEnumerator DestroyPin(Id<ProjectId> projectId)
        {
            // A focused project is unfocused before its pin is removed.
            if (ProjectFocus.Instance.GetHasFocussedProject() && ProjectFocus.Instance.GetFocussedProjectMetadata().GetId() == projectId)
            {
                ProjectFocus.Instance.UnfocusProject();
            }

            if (Pins.ContainsKey(projectId))
            {
                // The entry stays in Pins until the pin's own Remove coroutine ends, so
                // CreateNewPin skips this id until then.
                yield return StartCoroutine(Pins[projectId].Remove());
                Pins.Remove(projectId);
            }
        }

        private IEnumerator CreateNewPins()
        {
            DBug.Log("", "Quamelor.MilaLin.FreeRoamManager::CreateNewPins", VerbosityLevel.VERBOSE);

            // With no ids, the method ends before it opens its own loading screen, so it has
            // nothing to stop.
            if (LocalProjects.Count == 0)
            {
                DBug.Log("No LocalProjects found", "Quamelor.MilaLin.FreeRoamManager::CreateNewPins", VerbosityLevel.WARNING);
                yield break;
            }

            ParallelCoroutine ParallelCoroutine = new ParallelCoroutine(this);

            BaseLoadingScreen.Instance.StartLoading("lädt", "FreeRoamManager::CreateNewPins");
            BaseLoadingScreen.Instance.AddPhase("projekt pins");

            foreach (Id<ProjectId> ProjectId in LocalProjects)
            {
                ParallelCoroutine.StartCoroutine(CreateNewPin(ProjectId));
            }

            yield return ParallelCoroutine.WaitForAllCoroutines(0.1f, 0.2f);

            BaseLoadingScreen.Instance.AddPhase("pins geladen");

            BaseLoadingScreen.Instance.StopLoading("FreeRoamManager::CreateNewPins");
        }

        private IEnumerator CreateNewPin(Id<ProjectId> projectId)
        {
            // An empty id is logged as a major warning and gets no pin.
            if (projectId == Id<ProjectId>.Empty)
            {
                DBug.Log("Invalid Id: " + projectId.ToString(), "Quamelor.MilaLin.FreeRoamManager::CreateNewPin", VerbosityLevel.MAJOR_WARNING);
                yield break;
            }

            if (Pins.ContainsKey(projectId))
            {
                DBug.Log("Pin already exists: " + projectId.ToString(), "Quamelor.MilaLin.FreeRoamManager::CreateNewPin", VerbosityLevel.MINOR);
                yield break;
            }

            BaseLoadingScreen.Instance.StartLoading("lädt", "FreeRoamManager::CreateNewPin");
            BaseLoadingScreen.Instance.AddPhase("projekt pin: " + projectId.ToString());

            ProjectMetadata Metadata = LoadProjectMetadataFromCache(projectId);

            // The pin is created as a child of ProjectParent, and its ProjectPin is taken from the
            // prefab's root object.
            GameObject NewPinObject = GameObject.Instantiate(PinPrefab, ProjectParent);
            ProjectPin NewPin = NewPinObject.GetComponent<ProjectPin>();
            // The pin is registered before its SetUp is awaited. A second call for the same id
            // that starts while SetUp still runs finds the key and stops, so ids A, B, A give two
            // pins and one "Pin already exists" log.
            Pins.Add(projectId, NewPin);
            yield return StartCoroutine(Pins[projectId].SetUp(Metadata));

            BaseLoadingScreen.Instance.StopLoading("FreeRoamManager::CreateNewPin");
        }
        protected ProjectMetadata LoadProjectMetadataFromCache(Id<ProjectId> projectId)
        {
            return ProjectMetadata.LoadFromCache(projectId, ProjectCache.Instance.GetPathCache());
        }
        /// <summary>
        /// Enters a project only through its pin. Without a pin it logs a warning and ends without
        /// entering.
        /// </summary>
        public IEnumerator OpenProject(Id<ProjectId> projectId, ProjectVersionType projectVersion)
        {
            ProjectPin FoundPin = GetPin(projectId);

            if (FoundPin == null)
            {
                DBug.Log("Pin not found: " + projectId.ToString(), "Quamelor.MilaLin.FreeRoamManager::OpenProject", VerbosityLevel.WARNING);
                yield break;
            }

            yield return StartCoroutine(FoundPin.EnterProject(projectVersion));
        }
        public static void Unload()
        {
        }

    }

}
