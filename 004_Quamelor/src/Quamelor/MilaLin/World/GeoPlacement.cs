/*
 * Places the scene on the globe through geo transforms and keeps a geo camera aligned with the
 * active camera. SetUp does its work once, and only with internet. It turns the geo map on, puts
 * GeoTransform components on Character and Origin at the start position, adds the earth plugin to
 * Character and subscribes to camera switches and project focus. LateUpdate then copies the
 * tracked camera's pose each frame. Focusing a project, or calling MoveToProject or
 * MoveToFocusedProject, moves the character's geo location to that project.
 */
using UnityEngine;

using Google.EUDK;

using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;

using Prirevo.ProjectUtil;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.ArchDALMERA.Project;

using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Character;

namespace Quamelor.MilaLin.World
{
	public class GeoPlacement : MonoBehaviour
	{
        private static GeoPlacement _inst;
        private EUDKPlugin GoogleEarthPlugin;
        protected GeoTransform CharacterGeoTransform;
        protected GeoTransform OriginGeoTransform;
		
		
        /// <summary>
        /// Start latitude, longitude and altitude that AddGeoTransform gives to both geo
        /// transforms.
        /// </summary>
        private double StartLongitude = 8.405286;
        private double StartLatitude = 47.4048;
        private float StartAltitude = 400;
        public GameObject Character;
        public GameObject Origin;
        public Transform GeoCamTrans;
        /// <summary>
        /// Yaw of the start orientation in degrees, used as the Y angle of Quaternion.Euler.
        /// </summary>
        private float StartOrientation = 0;

        public Material EarthMat;

        /// <summary>
        /// Set to true only by SetUp. FreeRoamManager builds pins only while it is true.
        /// </summary>
        private bool GeoMapIsOn = false;

        public static GeoPlacement Instance
        {
            get
            {
                if (_inst == false)
                {
                    _inst = FindObjectOfType<GeoPlacement>();
                }

                if (_inst == false)
                {
                    _inst = new GameObject(typeof(GeoPlacement).ToString()).AddComponent<GeoPlacement>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// Goes through Instance, so asking creates a GeoPlacement if the scene has none.
        /// </summary>
        public static bool GetGeoMapIsOn()
        {
            return Instance.GeoMapIsOn;
        }

        /// <summary>
        /// Gives the same value as GetGeoMapIsOn.
        /// </summary>
        public static bool GetGeoBrokeViewer()
        {
            return Instance.GeoMapIsOn;
        }

        private Transform TrackedCam;


        public void SetUp()
        {
            // A second call, or a call without internet, returns here. Without internet the map
            // stays off, CharacterGeoTransform stays null and FreeRoamManager builds no pins in
            // its SetUp.
            if (GeoMapIsOn || InternetCapabilities.Instance.GetHasInternet() == false)
            {
                return;
            }

            DBug.Log("", "GeoPlacement::SetUp", VerbosityLevel.MAJOR);

            GeoMapIsOn = true;

            CharacterGeoTransform = AddGeoTransform(Character);
            OriginGeoTransform = AddGeoTransform(Origin);

            GoogleEarthPlugin = Character.AddComponent<EUDKPlugin>();
            GoogleEarthPlugin._EarthMaterial = EarthMat;

            CameraAdmin.Instance.OnCameraSwitchDelegate += OnCameraSwitched;

            Camera MainCam = CameraAdmin.Instance.GetMainCamera();

            // If there is no main camera yet, tracking starts with the first camera switch.
            if (MainCam != null)
            {
                TrackedCam = MainCam.transform;
            }

            ProjectFocus.Instance.OnFocusProjectDelegate += OnFocusProject;

        }

        private GeoTransform AddGeoTransform(GameObject parent)
        {

            GeoTransform GeoOutput = parent.AddComponent<GeoTransform>();
            GeoOutput.SetGeoLocation(StartLatitude, StartLongitude, StartAltitude);
            GeoOutput.SetGeoOrientation(Quaternion.Euler(0, StartOrientation, 0));

            return GeoOutput;
        }

        private void OnDestroy()
        {
            if (CameraAdmin.GetHasInstance())
            {
                CameraAdmin.Instance.OnCameraSwitchDelegate -= OnCameraSwitched;
            }
        }

        /// <summary>
        /// LateUpdate runs after all Update calls, so the copy picks up camera movement made in the
        /// same frame. It copies position and rotation in world space, plus the local scale.
        /// </summary>
        private void LateUpdate()
        {
            if (TrackedCam != null)
            {
                GeoCamTrans.position = TrackedCam.position;
                GeoCamTrans.rotation = TrackedCam.rotation;
                GeoCamTrans.localScale = TrackedCam.localScale;
            }
        }

        protected void OnCameraSwitched(Camera newCam)
        {
            DBug.Log("", "GeoPlacement::OnCameraSwitched", VerbosityLevel.MAJOR);

            // A switch to null keeps following the previous camera.
            if (newCam != null)
            {
                TrackedCam = newCam.transform;
            }
        }

        protected void OnFocusProject(ProjectInstance instance)
        {
            // The geo transform is read from the project's parent object. Only the location goes
            // to the character and the origin, and their orientation stays as it was.
            GeoTransform ProjectTransform = instance.transform.parent.GetComponent<GeoTransform>();
            TransferTransform(ProjectTransform, CharacterGeoTransform, false);
            TransferTransform(ProjectTransform, OriginGeoTransform, false);
        }

        public static void TransferTransform(GeoTransform from, GeoTransform to, bool transferOrientation = true)
        {
            // A null on either side makes the call do nothing.
            if (from == null)
            {
                return;
            }

            if (to == null)
            {
                return;
            }

            to.SetGeoLocation(from.Latitude, from.Longitude, from.Altitude);

            if (transferOrientation)
            {
                to.SetGeoOrientation(from.GeoOrientation);
            }
        }

        /// <summary>
        /// Returns false while the geo map is on, and true otherwise.
        /// </summary>
        public static bool ShutDown()
        {
            if (GetGeoBrokeViewer())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Needs SetUp to have turned the map on, because CharacterGeoTransform is assigned only
        /// there. Only the character moves, and the origin keeps its location.
        /// </summary>
        public void MoveToFocusedProject()
        {
            DBug.Log("", "Quamelor.MilaLin.Viewer.GeoPlacement::MoveToFocusedProject", VerbosityLevel.INFO);

            GeoTransformData GeoData = ProjectFocus.Instance.GetFocussedProject().GetProjectData().GeoLocation;

            CharacterGeoTransform.SetGeoLocation(GeoData.Latitude, GeoData.Longitude, GeoData.Altitude);
			CharacterGeoTransform.SetGeoOrientation(GeoData.Orientation);
        }

        public void MoveToProject(ProjectMetadata projectData)
        {
            DBug.Log("", "Quamelor.MilaLin.Viewer.GeoPlacement::MoveToProject", VerbosityLevel.INFO);

            GeoTransformData GeoData = projectData.GetLocation();

            CharacterGeoTransform.SetGeoLocation(GeoData.Latitude, GeoData.Longitude, GeoData.Altitude);
            CharacterGeoTransform.SetGeoOrientation(GeoData.Orientation);

            // After the geo move, the current character is reset and its root is set back to the
            // local origin.
            ICharacter  CurrentCharacter = CharacterAdmin.Instance.GetCurrentCharacter();
            CurrentCharacter.Reset();

            CurrentCharacter.GetRootTransform().localPosition = new Vector3(-0.0f, 0f, 0f);
        }
    }
}
