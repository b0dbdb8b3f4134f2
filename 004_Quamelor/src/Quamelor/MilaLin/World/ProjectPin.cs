/*
 * Places a project marker at the project's geographic location, keeps it scaled and animated
 * relative to the active camera, and manages one spawned project instance per accessible version:
 * Live always, plus Update and Approval when the user may access them. SetUp must run first. It
 * subscribes once, stores the metadata (which also picks the versions and the previewed one),
 * geo-places the pin and runs LoadPreview. That preview load syncs, despawns, respawns and loads
 * instances before the pin color can read the resulting dataslot. Load then moves between states
 * on the shared loading screen. The preview and version paths end in ApplyLoadedVersion, which
 * records the version's dataslot and geo-places its instance. A static camera transform shared by
 * all pins drives the per-frame distance scaling.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Prirevo.ProjectUtil;
using Google.EUDK;
using Quamelor.ArchDALMERA.Project;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.ImageTour;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.Packages.InterfaceDALMERA;

namespace Quamelor.MilaLin.World
{
    /// <summary>
    /// This class represents a generic pin. Static geo-anchored data, such as position, is handled in this type.
    /// </summary>
    public class ProjectPin : MonoBehaviour
    {
        //------Statics------//
        /// <summary>
        /// The time it takes for the camera to move to a Pin when clicked on.
        /// </summary>
        public static float CamMoveToDuration = 2;

        //------Connections------//
        [Header("Connections")]
        public Animator PinBuildingAnimation;
        public Animator PinRouteAnimation;
        public GameObject PinModel;
        public SkinnedMeshRenderer PinModelRenderer;
        public MeshRenderer ProjBoxRenderer;
        public MeshRenderer LoadingRenderer;
        public Transform PinTrans;
		public Transform ProjBoxTrans;
        public Transform LoadingTrans;
        public Transform PinTextRoot;
        public TextMesh PinText;
        /// <summary>
        /// Added and placed at the metadata location in SetUp.
        /// </summary>
        private GeoTransform GeoTransformPin;
        /// <summary>
        /// Static, so one camera switch updates every pin at once; Update does nothing while this
        /// is null.
        /// </summary>
        private static Transform CamTrans;
        /// <summary>
        /// Per-version GeoTransform for the spawned instance, filled in ApplyLoadedVersion when it
        /// adds the component.
        /// </summary>
        private Dictionary<ProjectVersionType, GeoTransform> GeoTransformProjectInstances = new Dictionary<ProjectVersionType, GeoTransform>();

        //------Attributes------//
        [Header("Attributes")]
        public float PinScale = 300;
        /// <summary>
        /// Horizontal camera distance below which the animator's IsOpen flag is set.
        /// </summary>
        public float PinOpenDistance = 3000;
        public Material PreviewModelMat;
        /// <summary>
        /// Horizontal distance beyond which the pin grows linearly; closer than this the base scale
        /// applies.
        /// </summary>
        private float ScaleStartHorizontal = 1000;
        private float LoadIconSpeed = 360;
        private PinType PinType;
        private ProjectMetadata ProjectMetadata;
        private Dictionary<ProjectVersionType, ProjectInstance> ProjectInstances = new Dictionary<ProjectVersionType, ProjectInstance>();
        /// <summary>
        /// Filled by ApplyLoadedVersion and cleared by DespawnProjectInstances; RefreshPinColor
        /// indexes it with PreviewedVersion, so that version must have been loaded first.
        /// </summary>
        private Dictionary<ProjectVersionType, ProjectDataslot> ProjectDataslots = new Dictionary<ProjectVersionType, ProjectDataslot>();
        private ImageSlideshow ProjectImages;
        private bool ProjectHasUpdateVersion;
        private bool ProjectHasApprovalVersion;
        /// <summary>
        /// Chosen in RefreshVersions, preferring Update, then Approval, then Live.
        /// </summary>
        private ProjectVersionType PreviewedVersion = ProjectVersionType.Live;
        /// <summary>
        /// Guards the event subscriptions, because SetUp calls Awake explicitly and Unity also
        /// calls it.
        /// </summary>
        protected bool IsAwoken;
        /// <summary>
        /// Set only at the end of Load; LoadVersion_Live reads it to decide whether the instances
        /// must be respawned.
        /// </summary>
        protected PinLoadState LoadState;
        /// <summary>
        /// Rebuilt by RefreshVersions in the order Live, Update, Approval; spawn and despawn loops
        /// follow this order.
        /// </summary>
        private List<ProjectVersionType> ProjectVersions = new List<ProjectVersionType>();
        private Vector3 CurrentPinScale = Vector3.one;
        /// <summary>
        /// Horizontal and vertical camera offsets; the Old values hold the previous frame's values
        /// before Update recomputes them.
        /// </summary>
        private float DistanceXZ = 1;
        private float OldDistanceXZ = 1;
        private float DistanceY = 1;
        private float OldDistanceY = 1;
        /// <summary>
        /// Distance factor, never below 1, applied on top of PinScale.
        /// </summary>
        private float SizeDistanceMult = 1;


        //------Getters------//
        public ProjectMetadata GetProjectMetadata()
        {
            return ProjectMetadata;
        }

        //------Methods------//
        protected Animator GetPinAnimation()
        {
            // Route pins use the route animator; Building and any other pin type fall through to
            // the building animator.
            switch (PinType)
            {
                case (PinType.Route):
                    return PinRouteAnimation;
                case (PinType.Building):
                default:
                    return PinBuildingAnimation;
            }
        }
        
        protected void Awake()
        {
            // Runs once per pin even though both Unity and SetUp invoke Awake.
            if (!IsAwoken)
            {
                IsAwoken = true;

                //Subscribings
                ProjectCache.Instance.OnSyncMetadataCompleteDelegate += OnSyncMetadata;
                CameraAdmin.Instance.OnCameraSwitchDelegate += OnCameraSwitched;
                // Applies the current main camera right away so CamTrans is usable before any
                // switch event fires.
                OnCameraSwitched(CameraAdmin.Instance.GetMainCamera());
            }

            return;
        }

        public IEnumerator SetUp(ProjectMetadata projectMetadata)
        {
            // Makes sure the subscriptions exist even if Unity has not called Awake yet; the
            // IsAwoken guard keeps this from subscribing twice.
            Awake();
            // Must come before LoadPreview, because RefreshVersions decides PreviewedVersion and
            // the version list that the load uses.
            SetProjectMetadata(projectMetadata);

            GeoTransformPin = gameObject.AddComponent<GeoTransform>();
            // Places the pin itself from the metadata location; the instances are placed
            // separately in ApplyLoadedVersion.
            ApplyGeoTransform(GeoTransformPin, ProjectMetadata.GetLocation());
            // Must finish before RefreshPinColor, which reads the dataslot that ApplyLoadedVersion
            // stores at the end of LoadPreview; without it the dictionary lookup would throw
            // KeyNotFoundException.
            yield return StartCoroutine(LoadPreview());

            //Data Management
            gameObject.name = ProjectMetadata.GetId().ToString() + "_Pin";

            //State management
            PinText.text = ProjectMetadata.GetName();
            // The thumbnail loads asynchronously and is applied by RefreshThumb when the slideshow
            // reports back.
            LoadProjectImages();
            RefreshPinColor();
            RefreshScale();
            ShowHide(true);
        }

        /// <summary>
        /// Despawns every version instance before destroying the pin, since the instances are
        /// spawned with this pin's parent rather than the pin as their parent transform.
        /// </summary>
        public IEnumerator Remove()
        {
            yield return StartCoroutine(DespawnProjectInstances());

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Each singleton is checked with GetHasInstance before its Instance is touched, so
        /// unsubscribing is skipped when that singleton no longer exists.
        /// </summary>
        private void OnDestroy()
        {
            //Unsubscribings
            if (ProjectCache.GetHasInstance())
            {
                ProjectCache.Instance.OnSyncMetadataCompleteDelegate -= OnSyncMetadata;
            }

            if (CameraAdmin.GetHasInstance())
            {
                CameraAdmin.Instance.OnCameraSwitchDelegate -= OnCameraSwitched;
            }
        }

        private void Update()
        {
            // Nothing happens until a camera has been reported through OnCameraSwitched.
            if (CamTrans != null)
            {
                OldDistanceXZ = DistanceXZ;
                OldDistanceY = DistanceY;

                Vector3 DistanceVec3 = CamTrans.transform.position - this.transform.position;
                // Scaling by (1, 0, 1) drops the vertical part; an offset of (300, 500, 400) gives
                // DistanceXZ 500 and DistanceY 500.
                DistanceXZ = Vector3.Scale(DistanceVec3, new Vector3(1, 0, 1)).magnitude;
                DistanceY = DistanceVec3.y;

                //SWITCH SKINS NEAR AND FAR
                Animator pinAnimator = GetPinAnimation();
                // The flag is only set while the animator's object is active in the hierarchy.
                if (pinAnimator.gameObject.activeInHierarchy == true)
                {
                    // For example, a horizontal distance of 2500 with the default 3000 opens the
                    // pin, while 3500 closes it.
                    pinAnimator.SetBool("IsOpen", DistanceXZ < PinOpenDistance);
                }
                //SWITCH SKINS NEAR AND FAR

                //CHANGE SIZE
                SizeDistanceMult = (Mathf.Max(1.0f, DistanceXZ / ScaleStartHorizontal));

                RefreshScale();
            }
        }

        protected void RefreshVersions()
        {
            // Rebuilt from scratch, so a version the user has lost access to drops out of the
            // list.
            ProjectVersions.Clear();
            ProjectVersions.Add(ProjectVersionType.Live);

            //Check versino that could be updated
            ProjectHasUpdateVersion = ProjectIndex.Instance.GetUserCanAccessProjectUpdate(ProjectMetadata);
            if (ProjectHasUpdateVersion)
            {
                ProjectVersions.Add(ProjectVersionType.Update);
            }

            //Check version that could be approved
            ProjectHasApprovalVersion = ProjectIndex.Instance.GetUserCanAccessProjectApproval(ProjectMetadata);
            if (ProjectHasApprovalVersion)
            {
                ProjectVersions.Add(ProjectVersionType.Approval);
            }

            // Update wins over Approval when both are accessible; with neither, the preview falls
            // back to Live.
            if (ProjectHasUpdateVersion)
            {
                PreviewedVersion = ProjectVersionType.Update;
            }
            else if (ProjectHasApprovalVersion)
            {
                PreviewedVersion = ProjectVersionType.Approval;
            }
            else
            {
                PreviewedVersion = ProjectVersionType.Live;
            }
        }

        private void RefreshPinColor()
        {
            // Throws when no dataslot exists for PreviewedVersion yet, so this may only run after
            // a load of that version.
            Color pinColor = this.ProjectDataslots[this.PreviewedVersion].PreviewData.Color;
            // Uses materials rather than sharedMaterials, so Unity tints per-renderer copies and
            // other pins keep their own colors.
            LoadingRenderer.materials[0].SetColor("_Color", pinColor);
            ProjBoxRenderer.materials[0].SetColor("_Color", pinColor);
        }

        private void RefreshScale()
        {
            CurrentPinScale = Vector3.one * PinScale * SizeDistanceMult;
            PinTrans.localScale = CurrentPinScale;
        }

        private void RefreshTextRotation()
        {
            // The look target sits at the text's own height, so the label turns only around the
            // vertical axis; CamTrans must already be set.
            PinTextRoot.LookAt(new Vector3(CamTrans.position.x, PinTextRoot.position.y, CamTrans.position.z), Vector3.up);
        }

        //------Events------//
        public void OnSyncMetadata(Quamelor.BaseDALMERA.Data.Id<ProjectId> projectId)
        {
            // The sync event is broadcast for every project; events for other projects are
            // ignored.
            if (projectId != ProjectMetadata.GetId()) { return; }
            DBug.Log(string.Empty, "Quamelor.MilaLin.World.ProjectPin::OnSyncMetadata", VerbosityLevel.level2);
            // Reloads the metadata from the local cache; SetProjectMetadata then recomputes the
            // accessible versions.
            SetProjectMetadata(ProjectMetadata.LoadFromCache(projectId, LocalPathManager.GetLocalCache()));
            // Only versions that became accessible and have no instance yet are spawned; existing
            // instances are left untouched.
            foreach (ProjectVersionType version in ProjectVersions)
            {
                if (!ProjectInstances.ContainsKey(version))
                {
                    // Started without waiting; SpawnProjectInstance adds its dictionary entry
                    // before its first yield anyway.
                    StartCoroutine(SpawnProjectInstance(ProjectMetadata.ToProjectInstanceMetadata(version)));
                }
            }

            LoadProjectImages();
        }

        public void OnCameraSwitched(Camera newCam)
        {
            // A null camera is ignored and the previous camera transform stays in use.
            if (newCam != null)
            {
                CamTrans = newCam.transform;
            }
        }
        
        protected void RefreshThumb()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.World.ProjectPin::OnProjectImageLoaded", VerbosityLevel.level2);
            // Called back by the slideshow; nothing is applied until images have loaded.
            if (!ProjectImages.GetHasLoadedImages()) { return; }
            // The first image becomes the main texture of the pin model's second material slot.
            PinModelRenderer.materials[1].SetTexture("_MainTex", ProjectImages.GetFirstImage());
        }

        //------Utility------//
        private IEnumerator DespawnProjectInstances()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.World.ProjectPin::DespawnProjectInstances", VerbosityLevel.level2);

            // Removes each version in the current list from the spawner one after another, waiting
            // for each removal.
            foreach (ProjectVersionType version in ProjectVersions)
            {
                DBug.Log(version.ToString(), "Quamelor.MilaLin.World.ProjectPin::DespawnProjectInstances", VerbosityLevel.level2);
                yield return StartCoroutine(ProjectSpawner.RemoveProject(ProjectMetadata.GetId(), version));
            }

            // Clearing here lets the next spawn use Dictionary.Add, which throws on a key that is
            // already present.
            ProjectInstances.Clear();
            ProjectDataslots.Clear();
        }

        private IEnumerator SpawnProjectInstances()
        {
            // Despawning first empties ProjectInstances so the Add calls below cannot hit
            // duplicate keys.
            yield return StartCoroutine(DespawnProjectInstances());

            foreach (ProjectVersionType version in ProjectVersions)
            {
                yield return StartCoroutine(SpawnProjectInstance(ProjectMetadata.ToProjectInstanceMetadata(version)));
            }
        }

        private IEnumerator SpawnProjectInstance(ProjectInstanceMetadata instanceMetadata)
        {
            // il.Instance is read right after AddProject returns, so what gets stored is whatever
            // the SetInstance callback has set by then.
            ProjectInstanceLink il = new ProjectInstanceLink();
            ProjectSpawner.AddProject(instanceMetadata, LocalPathManager.GetLocalCache(), this.transform.parent, il.SetInstance);
            ProjectInstances.Add(instanceMetadata.Version, il.Instance);
            yield break;
        }

        protected void ShowHide(bool doShow)
        {
            PinModel.SetActive(doShow);
        }
        
        protected void LoadProjectImages()
        {
            // Image paths in the metadata are combined with the local cache root.
            string[] pathsImages = PathsLocal.CombinePathArray(LocalPathManager.GetLocalCache(), ProjectMetadata.GetPathsImages());
            // A new slideshow replaces the previous one on each call, including calls after a
            // metadata sync.
            ProjectImages = new ImageSlideshow();
            // If any image file is missing, the slideshow is never loaded and the thumbnail keeps
            // its previous texture.
            if (!ProjectImages.GetLoadingPossible(pathsImages))
            {
                DBug.Log("Loading not possible because at least one file is missing: " + DBug.StringsToString(pathsImages), "Quamelor.MilaLin.World.ProjectPin::LoadPreview", VerbosityLevel.level3);
                return;
            }

            // The refresh callback is registered before the load starts so no completion is
            // missed.
            ProjectImages.EnterRefreshCallback(RefreshThumb);
            StartCoroutine(ProjectImages.Load(this, pathsImages, true));
        }

        /// <summary>
        /// Only removes all instances; no version is loaded and no dataslot is recorded.
        /// </summary>
        protected IEnumerator LoadMinimal()
        {
            BaseLoadingScreen.Instance.AddPhase("entfernt projekt versionen");
            BaseLoadingScreen.Instance.SetProgress(0.1f);

            yield return StartCoroutine(DespawnProjectInstances());

            BaseLoadingScreen.Instance.SetProgress(0.9f);
        }

        protected IEnumerator LoadPreview()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.World.ProjectPin::LoadPreview", VerbosityLevel.level3);
            BaseLoadingScreen.Instance.AddPhase("aktualisiert daten");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF0ED");
            BaseLoadingScreen.Instance.SetProgress(0.1f);
            // When previewing Update or Approval, the Live preview is synced as well, since a Live
            // instance is always spawned too.
            if(PreviewedVersion != ProjectVersionType.Live)
            {
                yield return StartCoroutine(ProjectCache.Instance.SyncProjectPreview(ProjectMetadata.GetId(), ProjectVersionType.Live));
            }

            yield return StartCoroutine(ProjectCache.Instance.SyncProjectPreview(ProjectMetadata.GetId(), PreviewedVersion));

            BaseLoadingScreen.Instance.AddPhase("entfernt projekt versionen");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF7D2");
            BaseLoadingScreen.Instance.SetProgress(0.1f);

            // All versions are despawned and respawned so the instances match the freshly synced
            // data.
            yield return StartCoroutine(DespawnProjectInstances());

            BaseLoadingScreen.Instance.AddPhase("erzeugt projekt versionen");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF6E3");
            BaseLoadingScreen.Instance.SetProgress(0.3f);

            yield return StartCoroutine(SpawnProjectInstances());

            BaseLoadingScreen.Instance.AddPhase("lädt preview");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF6E3");
            BaseLoadingScreen.Instance.SetProgress(0.4f);

            // The preview loads with the preview access level, even when PreviewedVersion is update
            // or approval.
            yield return StartCoroutine(ProjectInstances[PreviewedVersion].Load(ProjectDataAccessLevel.Preview, false));

            BaseLoadingScreen.Instance.AddPhase("startet projekt (preview)");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF135");
            BaseLoadingScreen.Instance.SetProgress(0.9f);

            // Records the dataslot and geo-places the previewed instance; SetUp's RefreshPinColor
            // depends on this.
            ApplyLoadedVersion(PreviewedVersion);
        }

        protected IEnumerator LoadVersion_Live()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.World.ProjectPin::LoadVersion_Live", VerbosityLevel.level3);
            BaseLoadingScreen.Instance.AddPhase("aktualisiert daten");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF0ED");
            BaseLoadingScreen.Instance.SetProgress(0.1f);

            yield return StartCoroutine(ProjectCache.Instance.SyncProject(ProjectMetadata.GetId(), ProjectVersionType.Live));

            BaseLoadingScreen.Instance.SetProgress(0.3f);

            // Respawning is needed only when coming from Update or Approval; from other states the
            // existing Live instance is reused.
            if(LoadState == PinLoadState.Update || LoadState == PinLoadState.Approval)
            {
                BaseLoadingScreen.Instance.AddPhase("entfernt projekt versionen");
                BaseLoadingScreen.Instance.SetPhaseIcon("\uF7D2");

                yield return StartCoroutine(DespawnProjectInstances());
                
                BaseLoadingScreen.Instance.AddPhase("erzeugt projekt versionen");
                BaseLoadingScreen.Instance.SetPhaseIcon("\uF6E3");
                BaseLoadingScreen.Instance.SetProgress(0.4f);

                yield return StartCoroutine(SpawnProjectInstances());
            }

            BaseLoadingScreen.Instance.AddPhase("lädt live version");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF6E3");
            BaseLoadingScreen.Instance.SetProgress(0.6f);

            // Live is loaded with full data access, unlike the preview path.
            yield return StartCoroutine(ProjectInstances[ProjectVersionType.Live].Load(ProjectDataAccessLevel.Full, false));

            BaseLoadingScreen.Instance.AddPhase("startet projekt (live)");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF135");
            BaseLoadingScreen.Instance.SetProgress(0.9f);

            ApplyLoadedVersion(ProjectVersionType.Live);
        }

        /// <summary>
        /// Unlike the Live path, this path always despawns and respawns regardless of the previous
        /// state.
        /// </summary>
        protected IEnumerator LoadVersion_Update()
        {
            BaseLoadingScreen.Instance.AddPhase("aktualisiert daten");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF0ED");
            BaseLoadingScreen.Instance.SetProgress(0.1f);

            yield return StartCoroutine(ProjectCache.Instance.SyncProject(ProjectMetadata.GetId(), ProjectVersionType.Update));

            BaseLoadingScreen.Instance.AddPhase("entfernt projekt versionen");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF7D2");
            BaseLoadingScreen.Instance.SetProgress(0.3f);

            yield return StartCoroutine(DespawnProjectInstances());

            BaseLoadingScreen.Instance.AddPhase("erzeugt projekt versionen");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF6E3");
            BaseLoadingScreen.Instance.SetProgress(0.4f);

            yield return StartCoroutine(SpawnProjectInstances());

            BaseLoadingScreen.Instance.AddPhase("lädt update version");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF6E3");
            BaseLoadingScreen.Instance.SetProgress(0.6f);

            yield return StartCoroutine(ProjectInstances[ProjectVersionType.Update].Load(ProjectDataAccessLevel.Full, false));

            BaseLoadingScreen.Instance.AddPhase("startet projekt (update)");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF135");
            BaseLoadingScreen.Instance.SetProgress(0.9f);

            ApplyLoadedVersion(ProjectVersionType.Update);
        }

        /// <summary>
        /// Same sequence as the Update path, but it syncs, loads and applies the Approval version.
        /// </summary>
        protected IEnumerator LoadVersion_Approval()
        {
            DBug.Log(string.Empty, "Quamelor.MilaLin.World.ProjectPin::LoadVersion_Approval", VerbosityLevel.level3);
            BaseLoadingScreen.Instance.AddPhase("aktualisiert daten");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF0ED");
            BaseLoadingScreen.Instance.SetProgress(0.1f);

            yield return StartCoroutine(ProjectCache.Instance.SyncProject(ProjectMetadata.GetId(), ProjectVersionType.Approval));

            BaseLoadingScreen.Instance.AddPhase("entfernt projekt versionen");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF7D2");
            BaseLoadingScreen.Instance.SetProgress(0.3f);

            yield return StartCoroutine(DespawnProjectInstances());

            BaseLoadingScreen.Instance.AddPhase("erzeugt projekt versionen");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF6E3");
            BaseLoadingScreen.Instance.SetProgress(0.4f);

            yield return StartCoroutine(SpawnProjectInstances());
            
            BaseLoadingScreen.Instance.AddPhase("lädt bewilligungs version");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF6E3");
            BaseLoadingScreen.Instance.SetProgress(0.6f);

            yield return StartCoroutine(ProjectInstances[ProjectVersionType.Approval].Load(ProjectDataAccessLevel.Full, false));

            BaseLoadingScreen.Instance.AddPhase("startet projekt (bewilligung)");
            BaseLoadingScreen.Instance.SetPhaseIcon("\uF135");
            BaseLoadingScreen.Instance.SetProgress(0.9f);

            ApplyLoadedVersion(ProjectVersionType.Approval);
        }

        /// <summary>
        /// Makes sure both dictionaries have an entry for the version, then overwrites the dataslot
        /// with the one from the loaded instance's database.
        /// </summary>
        protected void ApplyLoadedVersion(ProjectVersionType version)
        {
            if (!ProjectDataslots.ContainsKey(version))
            {
                ProjectDataslots.Add(version, null);
            }
            ProjectDataslots[version] = ProjectInstances[version].GetProjectController().GetProjectDatabase().ProjectDataslot;

            if (!GeoTransformProjectInstances.ContainsKey(version))
            {
                GeoTransformProjectInstances.Add(version, null);
            }

            // The component is added only when the instance does not have one yet.
            if (ProjectInstances[version].gameObject.GetComponent<GeoTransform>() == null)
            {
                GeoTransformProjectInstances[version] = ProjectInstances[version].gameObject.AddComponent<GeoTransform>();
            }
            // Places the instance using the dataslot's geo data; when that is null,
            // ApplyGeoTransform falls back to the metadata location.
            ApplyGeoTransform(GeoTransformProjectInstances[version], ProjectDataslots[version].GeoData);
        }

        private void ApplyGeoTransform(GeoTransform transform, GeoTransformData transformData)
        {
            // A missing target is logged and the placement is skipped.
            if (transform == null)
            {
                DBug.Log("Invalid transform!", "Quamelor.MilaLin.World.ProjectPin::ApplyGeoTransform", VerbosityLevel.level1);
                return;
            }

            GeoTransformData localTransformData = transformData;
            if (localTransformData == null)
            {
                localTransformData = ProjectMetadata.GetLocation();
            }
            transform.SetGeoLocation(localTransformData.Latitude, localTransformData.Longitude, localTransformData.Altitude);
            transform.SetGeoOrientation(localTransformData.Orientation);
        }

        /// <summary>
        /// Loads the project instance needed for the given state.
        /// </summary>

        public IEnumerator Load(PinLoadState newState)
        {
            // StartLoading and StopLoading use the same tag, so every path in between must
            // complete before the screen is released.
            BaseLoadingScreen.Instance.StartLoading("lädt", "ProjectPin::Load");
            BaseLoadingScreen.Instance.AddPhase(newState.ToString());
            (BaseLoadingScreen.Instance as LoadingScreen).SetCustomBackgrounds(ProjectImages.GetImages());

            // A state without a case loads nothing but is still recorded as the current state.
            switch (newState)
            {
                case (PinLoadState.Minimal):
                    yield return StartCoroutine(LoadMinimal());
                    break;
                case (PinLoadState.Preview):
                    yield return StartCoroutine(LoadPreview());
                    break;
                case (PinLoadState.Live):
                    yield return StartCoroutine(LoadVersion_Live());
                    break;
                case (PinLoadState.Update):
                    yield return StartCoroutine(LoadVersion_Update());
                    break;
                case (PinLoadState.Approval):
                    yield return StartCoroutine(LoadVersion_Approval());
                    break;
            }
            // Set only after the chosen path finishes, so LoadVersion_Live still sees the previous
            // state while it runs.
            LoadState = newState;

            BaseLoadingScreen.Instance.SetProgress(1.0f);
            BaseLoadingScreen.Instance.AddPhase("laden abgeschlossen");
            BaseLoadingScreen.Instance.StopLoading("ProjectPin::Load");
        }

        public IEnumerator EnterProject(ProjectVersionType version)
        {
            DemoMode.WorldReference.CheckProject(ProjectMetadata, true);

            //De-focus if focussed
            if (ProjectFocus.Instance.GetHasFocussedProject() && ProjectFocus.Instance.GetFocussedProjectMetadata().GetId() == ProjectMetadata.GetId())
            {
                ProjectFocus.Instance.UnfocusProject();
            }

            //Get it loaded
            switch (version)
            {
                // Versions without a case skip loading but are still focused below, which requires
                // an existing instance for them.
                default:
                    break;
                case (ProjectVersionType.Live):
                    yield return StartCoroutine(Load(PinLoadState.Live));
                    break;
                case (ProjectVersionType.Update):
                    yield return StartCoroutine(Load(PinLoadState.Update));
                    break;
                case (ProjectVersionType.Approval):
                    yield return StartCoroutine(Load(PinLoadState.Approval));
                    break;
            }

            //Focus
            ProjectFocus.Instance.FocusProject(ProjectInstances[version], false);
        }

        //------Static-Methods------//
        public static void ShowHideAll(bool doShow)
        {
            // FindObjectsOfType returns only active loaded pins, so inactive pins are not
            // affected.
            var pins = GameObject.FindObjectsOfType<ProjectPin>();
            foreach (ProjectPin pin in pins)
            {
                pin.ShowHide(doShow);
            }
        }

        /// <summary>
        /// Every metadata change goes through here, so the version list and PreviewedVersion stay
        /// in step with the metadata.
        /// </summary>
        protected void SetProjectMetadata(ProjectMetadata projectMetadata)
        {
            ProjectMetadata = projectMetadata;
            RefreshVersions();
        }
    }
}
