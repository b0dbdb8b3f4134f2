/*
 * Moves a project instance between data access levels one step at a time, and runs each step as a
 * coroutine on the instance. The level checks step upward through Connections, Database, Preview
 * and Full in that order. Each UnLoad method handles one step in both directions: with doLoad true
 * it spawns modules or raises component states and sets LoadState to its level, and with doLoad
 * false it lowers LoadState to the level below. Load chooses the direction by comparing the
 * requested level with LoadState, and a reload steps down toward Metadata before loading again.
 */
using System.Collections;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;
namespace Quamelor.ArchDALMERA.Project
{
    public class ProjectStateMachine
    {
        private ProjectInstance Instance;
        private ModuleSpawner ModuleSpawner;
        /// <summary>
        /// LoadState starts at the enum's default value and changes only through the step methods
        /// below.
        /// </summary>
        private ProjectDataAccessLevel LoadState;

        public ProjectDataAccessLevel GetLoadState()
        {
            return LoadState;
        }

        // ================================= CORE METHODS ==================================

        public ProjectStateMachine(ProjectInstance instance)
        {
            Instance = instance;
            ModuleSpawner = new ModuleSpawner(instance);
        }
        private IEnumerator UnloadToState(ProjectDataAccessLevel newState = ProjectDataAccessLevel.Metadata)
        {
            DBug.Log(string.Format("{0} > {1}", LoadState, newState), classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectStateMachine::UnloadToState", VerbosityLevel.All);
            // Each step-down block runs only when LoadState matches its level, and every step
            // lowers LoadState, so one call can run several blocks. Going from Full to Database
            // runs the Full step, which lands on Preview, and then the Preview step, which lands
            // on Database and stops.
            if (LoadState == ProjectDataAccessLevel.Full && newState < ProjectDataAccessLevel.Full)
            {
                yield return Instance.StartCoroutine(UnLoadFull(false));

                // The method stops as soon as the requested level is reached, so no lower step
                // runs.
                if (LoadState == newState)
                {
                    yield break;
                }
            }
            if (LoadState == ProjectDataAccessLevel.Preview && newState < ProjectDataAccessLevel.Full)
            {
                yield return Instance.StartCoroutine(UnLoadPreview(false));

                if (LoadState == newState)
                {
                    yield break;
                }
            }
            // UnLoadDatabase leaves LoadState at Database when unloading, so a request below
            // Database stops here without reaching the Connections block.
            if (LoadState == ProjectDataAccessLevel.Database && newState < ProjectDataAccessLevel.Full)
            {
                yield return Instance.StartCoroutine(UnLoadDatabase(false));

                if (LoadState == newState)
                {
                    yield break;
                }
            }
            if (LoadState == ProjectDataAccessLevel.Connections && newState < ProjectDataAccessLevel.Full)
            {
                yield return Instance.StartCoroutine(UnLoadConnections(false));

                if (LoadState == newState)
                {
                    yield break;
                }
            }
        }

        private IEnumerator LoadToState(ProjectDataAccessLevel newState)
        {
            DBug.Log(string.Format("{0} > {1}", LoadState, newState), classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectStateMachine::LoadToState", VerbosityLevel.All);
            if (LoadState == newState)
            {
                yield break;
            }
            // Climbs one level per block. A request for Full from below Connections runs the
            // Connections, Database, Preview and Full steps in that order, and each step leaves
            // LoadState at its own level.
            if (LoadState < ProjectDataAccessLevel.Connections)
            {
                yield return Instance.StartCoroutine(UnLoadConnections(true));
                if (LoadState == newState)
                {
                    yield break;
                }
            }
            if (LoadState < ProjectDataAccessLevel.Database)
            {
                yield return Instance.StartCoroutine(UnLoadDatabase(true));
                if (LoadState == newState)
                {
                    yield break;
                }
            }
            if (LoadState < ProjectDataAccessLevel.Preview)
            {
                yield return Instance.StartCoroutine(UnLoadPreview(true));
                if (LoadState == newState)
                {
                    yield break;
                }
            }
            if (LoadState < ProjectDataAccessLevel.Full)
            {
                yield return Instance.StartCoroutine(UnLoadFull(true));
                if (LoadState == newState)
                {
                    yield break;
                }
            }
        }

        private IEnumerator UnLoadConnections(bool doLoad)
        {
            DBug.Log(doLoad, classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectStateMachine::UnLoadConnections", VerbosityLevel.All);
            if (doLoad)
            {
                // Spawns the project-level modules under the instance's management and scene
                // transforms, then applies the component states before the level is marked as
                // Connections.
                yield return Instance.StartCoroutine(ModuleSpawner.SpawnProject(Instance.GetManagementTransform(), Instance.GetSceneTransform()));
                yield return Instance.StartCoroutine(Instance.ComponentStateMachine.ApplyStates());
                LoadState = ProjectDataAccessLevel.Connections;
            }
            else
            {
                yield return Instance.StartCoroutine(ModuleSpawner.DespawnProject());
                // Despawning the project drops LoadState straight back to Metadata.
                LoadState = ProjectDataAccessLevel.Metadata;
            }
        }

        private IEnumerator UnLoadDatabase(bool doLoad)
        {
            DBug.Log(doLoad, classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectStateMachine::UnLoadDatabase", VerbosityLevel.All);
            // ConnectionsLocked follows doLoad, so when loading it is raised before any module is
            // spawned.
            yield return Instance.StartCoroutine(Instance.ComponentStateMachine.SetState(ProjectStates.ConnectionsLocked, doLoad));
            if (doLoad)
            {
                DBug.Log("Load", classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectStateMachine::UnLoadDatabase", VerbosityLevel.All);
                // Models are spawned before layers because each LayerController looks up its
                // parent model controller during set-up. Panos and images are spawned after them.
                yield return Instance.StartCoroutine(ModuleSpawner.SpawnModels(Instance.GetManagementTransform(), Instance.GetSceneTransform()));
                yield return Instance.StartCoroutine(ModuleSpawner.SpawnLayers(Instance.GetManagementTransform(), Instance.GetSceneTransform()));
                yield return Instance.StartCoroutine(ModuleSpawner.SpawnPanos(Instance.GetManagementTransform(), Instance.GetSceneTransform()));
                yield return Instance.StartCoroutine(ModuleSpawner.SpawnImages(Instance.GetManagementTransform(), Instance.GetSceneTransform()));
                // ModulesSetUp is raised only after all four spawn passes, and then the states are
                // applied once for all of them.
                yield return Instance.StartCoroutine(Instance.ComponentStateMachine.SetState(ProjectStates.ModulesSetUp, true));

                yield return Instance.StartCoroutine(Instance.ComponentStateMachine.ApplyStates());
                LoadState = ProjectDataAccessLevel.Database;
            }
            else
            {
                Debug.LogWarning("Unloading is not yet supported! Aborting");
                // ConnectionsLocked is raised again after the earlier call lowered it, and
                // LoadState is left at Database.
                yield return Instance.StartCoroutine(Instance.ComponentStateMachine.SetState(ProjectStates.ConnectionsLocked, true));
                yield break;
            }
        }

        private IEnumerator UnLoadPreview(bool doLoad)
        {
            // Both preview states follow doLoad: they are raised when loading and lowered when
            // unloading.
            yield return Instance.StartCoroutine(Instance.ComponentStateMachine.SetState(ProjectStates.PreviewDataMayBeLoaded, doLoad));
            yield return Instance.StartCoroutine(Instance.ComponentStateMachine.SetState(ProjectStates.PreviewMayBeDisplayed, doLoad));

            if (doLoad)
            {
                LoadState = ProjectDataAccessLevel.Preview;
            }
            else
            {
                LoadState = ProjectDataAccessLevel.Database;
            }
        }

        private IEnumerator UnLoadFull(bool doLoad)
        {
            DBug.Log(string.Empty, classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectStateMachine::UnLoadFull", VerbosityLevel.Default);
            // Full data and preview display move in opposite directions. Loading Full raises
            // FullDataMayBeLoaded and lowers PreviewMayBeDisplayed, and unloading does the
            // reverse, which leaves the preview displayable at the Preview level.
            yield return Instance.StartCoroutine(Instance.ComponentStateMachine.SetState(ProjectStates.FullDataMayBeLoaded, doLoad));
            yield return Instance.StartCoroutine(Instance.ComponentStateMachine.SetState(ProjectStates.PreviewMayBeDisplayed, !doLoad));
            DBug.Log("State Set", classNameAndMethod: "Quamelor.ArchDALMERA.Project.ProjectStateMachine::UnLoadFull", VerbosityLevel.Default);
            if (doLoad)
            {
                LoadState = ProjectDataAccessLevel.Full;
            }
            else
            {
                LoadState = ProjectDataAccessLevel.Preview;
            }
        }

        // ============================= EXTERNAL METHODS ==================================

        public IEnumerator Load(ProjectDataAccessLevel newState, bool reload = false)
        {
            // Without reload, a request for the current level does nothing.
            if (!reload && newState == LoadState)
            {
                yield break;
            }
            // A higher request climbs, and a lower one descends. An equal level gets past this
            // point only when reload is set.
            if (newState > LoadState)
            {
                yield return Instance.StartCoroutine(LoadToState(newState));
            }
            else if (newState < LoadState)
            {
                yield return Instance.StartCoroutine(UnloadToState(newState));
            }
            else if (reload)
            {
                // A reload first steps down toward Metadata and then climbs back. Because
                // unloading stops at Database, a reload from Full steps down to Database and then
                // loads Preview and Full again, while a reload at Connections despawns the project
                // and spawns it again.
                yield return Instance.StartCoroutine(UnloadToState(ProjectDataAccessLevel.Metadata));
                yield return Instance.StartCoroutine(LoadToState(newState));
            }
        }
    }
}
