/*
 * Connects the scene's camera rigs to the character administration and chooses which character
 * types are offered as the viewer moves between the world, an empty project and a project. SetUp
 * has to run once, after the rig fields are assigned, because it hands the rigs to CharacterAdmin
 * and subscribes the three enter handlers to ViewerNodeMovement. From then on each enter event
 * sets the allowed types, and entering the world or a project also sets the active type.
 */
using UnityEngine;
using System.Collections.Generic;

using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.CameraUtil;

using Quamelor.MilaLin.UI;

namespace Quamelor.MilaLin.Character
{
	public class CharacterControl : MonoBehaviour
	{
        private static CharacterControl _inst;
		[Header("Connections")]
		public CameraRig_ThirdPerson CharacterOnScreenFly;
		public CameraRig_ThirdPerson CharacterOnScreenOrbit;
		public CameraRig_FirstPerson_Teleport CharacterOnScreenVista;
		public Character_XR_Free CharacterXrFree;
        /// <summary>
        /// The three lists are filled at construction. Orbit appears only in the project list, so
        /// it is offered only inside a project.
        /// </summary>
        public CharacterControl()
        {
            AvaillableTypes_OnScreen_World = new List<Quamelor.BaseDALMERA.Character.CharacterType>() { CharacterType.Fly, CharacterType.Vista };
            AvaillableTypes_OnScreen_Project = new List<Quamelor.BaseDALMERA.Character.CharacterType>() { CharacterType.Fly, CharacterType.Orbit, CharacterType.Vista };
            AvaillableTypes_XR = new List<Quamelor.BaseDALMERA.Character.CharacterType>() { CharacterType.XR_Free };
        }

        public static CharacterControl Instance
        {
            get
            {
                // Unity's bool conversion treats a destroyed component as false, so a stale
                // reference is looked up again. If the scene has none, a new GameObject with the
                // component is made.
                if (_inst == false)
                {
                    _inst = FindObjectOfType<CharacterControl>();
                }

                if (_inst == false)
                {
                    _inst = new GameObject(typeof(CharacterControl).ToString()).AddComponent<CharacterControl>();
                }

                return _inst;
            }
        }

        /// <summary>
        /// Unlike Instance, this only reports whether a component is held and never finds or
        /// creates one.
        /// </summary>
        public static bool GetHasInstance()
        {
            return _inst ? true : false;
        }
		
        protected List<CharacterType> AvaillableTypes_OnScreen_World;
        protected List<CharacterType> AvaillableTypes_OnScreen_Project;
        protected List<CharacterType> AvaillableTypes_XR;
		
		public void SetUp()
		{
			CharacterAdmin.Instance.CharacterOnScreenFly = CharacterOnScreenFly;
			CharacterAdmin.Instance.CharacterOnScreenOrbit = CharacterOnScreenOrbit;
			CharacterAdmin.Instance.CharacterOnScreenVista = CharacterOnScreenVista;
			CharacterAdmin.Instance.CharacterXrFree = CharacterXrFree;
            ViewerNodeMovement.Instance.OnEnterProjectDelegate += OnEnterProject;
            ViewerNodeMovement.Instance.OnEnterEmptyProjectDelegate += OnEnterEmptyProject;
            ViewerNodeMovement.Instance.OnEnterWorldDelegate += OnEnterWorld;
        }

        protected void OnEnterProject(Quamelor.ArchDALMERA.Project.ProjectInstance project)
        {
            // Entering a project also offers Orbit, resets the vista selection to index 0 and then
            // switches to Orbit.
            CharacterAdmin.Instance.SetAvaillableCharacterTypes(CharacterType.Orbit, AvaillableTypes_OnScreen_Project, CharacterType.XR_Free, AvaillableTypes_XR);
            Quamelor.BaseDALMERA.Character.Vista.VistaLocationAdmin.Instance.SetActiveVista(0);
            CharacterAdmin.Instance.SetCharacterType(CharacterType.Orbit);
        }

        protected void OnEnterEmptyProject()
        {
            // Only the allowed types change here, so the current character type stays as it was.
            CharacterAdmin.Instance.SetAvaillableCharacterTypes(CharacterType.Fly, AvaillableTypes_OnScreen_World, CharacterType.XR_Free, AvaillableTypes_XR);
        }

        protected void OnEnterWorld()
        {
            CharacterAdmin.Instance.SetAvaillableCharacterTypes(CharacterType.Fly, AvaillableTypes_OnScreen_World, CharacterType.XR_Free, AvaillableTypes_XR);
            CharacterAdmin.Instance.SetCharacterType(CharacterType.Fly);
        }
	}
}
