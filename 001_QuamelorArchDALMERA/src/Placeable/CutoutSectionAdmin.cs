/*
 * Keeps cutout plane transforms grouped by id and feeds the planes of the 16 groups nearest the
 * camera to global shader arrays. Add and Remove only edit the registry and raise a flag. Update
 * acts when that flag is set or the camera moved since the last frame: it ranks groups by squared
 * distance from the camera to each group's first transform, then rewrites every array from
 * scratch. Shaders get one disabled flag per group and one array per group, each entry holding a
 * plane's X and Z position and its negated forward X and Z.
 */
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Placeable
{
	public class CutoutSectionAdmin : MonoBehaviour
	{
		/// <summary>
		/// Lazily resolves the singleton: it reuses an instance found in the scene, otherwise it
		/// creates a GameObject named after the type's full name. _inst is assigned only here, so
		/// GetHasInstance reports false until this getter has run, even if a component already
		/// exists.
		/// </summary>
		public static CutoutSectionAdmin Instance
		{
			get
			{
				if (!_inst)
				{
					_inst = FindObjectOfType<CutoutSectionAdmin>();
				}
				if (!_inst)
				{
					_inst = new GameObject(typeof(CutoutSectionAdmin).ToString()).AddComponent<CutoutSectionAdmin>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}
		private IdDictionary<UniqueCutoutGroupId, List<Transform>> CutoutSectionLibrary = new IdDictionary<UniqueCutoutGroupId, List<Transform>>();
		private static CutoutSectionAdmin _inst;
		protected bool IsRunning = true;
		private Vector3 CameraPosition = Vector3.zero;
		private Vector3 CameraPositionOld = Vector3.zero;
		private UnityEngine.Transform CameraTransform;
		private bool HasGroupUpdate = true;
		private List<Id<UniqueCutoutGroupId>> SelectedGroups = new List<Id<UniqueCutoutGroupId>>();
		private List<Transform>[] Planes = new List<Transform>[16];
		private const int MaxGroupCount = 16;
		private const int MaxPlaneCount = 12;
		/// <summary>
		/// Both arrays are reallocated at full size (16 groups, 12 planes each) on every refresh,
		/// so unused slots return to disabled and zero vectors. Keeping one length matters because
		/// Unity keeps a global shader array at the size of its first set.
		/// </summary>
		private static float[] GroupDisabled;
		private static Vector4[][] PlanePositions; // X, Z, X-Axis, Z-Axis
		protected bool IsSetUp = false;
		private bool CameraIsMoving = false;
		void Awake()
		{
			if (IsSetUp) return;
			IsSetUp = true;

			ClearShaderData(); // 0 = active, 1 = inactive
			ApplyShaderData();
			var cam = CameraAdmin.Instance.GetMainCamera();
			if (cam != null)
			{
				CameraTransform = cam.transform;
			}
			CameraAdmin.Instance.OnCameraSwitchDelegate += OnCameraSwitch;
		}
		protected void Update()
		{
			if (!IsRunning) return;
			// With no groups and nothing pending, all work is skipped. Removing the last group
			// sets HasGroupUpdate, so one more pass still runs and clears the shader data.
			if (CutoutSectionLibrary.Count == 0 && !HasGroupUpdate)
			{
				return;
			}
			RefreshCamera();
			if (!CameraIsMoving && !HasGroupUpdate)
			{
				return;
			}
			HasGroupUpdate = false;
			RefreshGroupSelection();
			RefreshShader();
		}
		private void RefreshCamera()
		{
			if (CameraTransform == null) return;
			CameraPositionOld = CameraPosition;
			CameraPosition = CameraTransform.position;
			CameraIsMoving = CameraPosition != CameraPositionOld;
		}
		private void RefreshGroupSelection()
		{
			if (!IsRunning) return;

			var closestGroups = GetSqrGroupDistances(CutoutSectionLibrary,CameraPosition) // Distance from each group to the camera
				.OrderByAscendingValue() // Order by closest to furthest
				.Take(MaxGroupCount); // Only keep the 16 closest
									  // Use them!

			SelectedGroups.Clear();
			foreach (var group in closestGroups)
			{
				SelectedGroups.Add(group.Key);
			}
		}
		public void RefreshShader()
		{
			ClearShaderData();
			for (int i = 0; i < MaxGroupCount; i++)
			{
				// Slots beyond the number of selected groups keep their cleared values, so they
				// stay disabled.
				if (SelectedGroups.Count <= i) continue;
        FillGroupShaderData(i);
			}
			ApplyShaderData();
		}
		private void FillGroupShaderData(int selectedGroupIndex)
		{
			GroupDisabled[selectedGroupIndex] = 0.0f;
			Planes[selectedGroupIndex] = CutoutSectionLibrary[SelectedGroups[selectedGroupIndex]];

			for (int i = 0; i < MaxPlaneCount; i++)
			{
				// Planes past the twelfth are ignored, and a group with fewer than twelve leaves
				// zero vectors in the remaining slots.
				if (Planes[selectedGroupIndex].Count <= i) continue;
				PlanePositions[selectedGroupIndex][i] = new Vector4(
					Planes[selectedGroupIndex][i].position.x,
					Planes[selectedGroupIndex][i].position.z,
					-Planes[selectedGroupIndex][i].forward.x,
					-Planes[selectedGroupIndex][i].forward.z
				);
			}
		}
		protected void OnCameraSwitch(UnityEngine.Camera cam)
		{
			CameraTransform = cam.transform;
		}
		protected IdDictionary<UniqueCutoutGroupId, float> GetSqrGroupDistances(IdDictionary<UniqueCutoutGroupId, List<Transform>> groupLibrary, Vector3 from)
		{
			IdDictionary<UniqueCutoutGroupId, float> list = new IdDictionary<UniqueCutoutGroupId, float>();
			foreach (var kvp in groupLibrary)
			{
				// Only the group's first transform is measured, and RemoveCutoutSection drops
				// emptied groups, so index 0 exists. Example: a camera at (0,0,0) and a first
				// plane at (3,0,4) give 25.
				list.Add(kvp.Key, (from - groupLibrary[kvp.Key][0].position).sqrMagnitude);
			}
			return list;
		}
		protected void ClearShaderData()
		{
			GroupDisabled = new float[MaxGroupCount];
			PlanePositions = new Vector4[MaxGroupCount][];
			for (int groupI = 0; groupI < MaxGroupCount; groupI++)
			{
				GroupDisabled[groupI] = 1.0f;
				for (int planeI = 0; planeI < MaxPlaneCount; planeI++)
				{
					PlanePositions[groupI] = new Vector4[MaxPlaneCount];
				}
			}
		}
		protected void ApplyShaderData()
		{
			Shader.SetGlobalFloatArray("GroupDisabled", GroupDisabled);
			for (int i = 0; i < MaxGroupCount; i++)
			{
				// Each group gets its own array named with a two-digit index, so group 3 goes to
				// CutPlane03.
				Shader.SetGlobalVectorArray("CutPlane" + i.ToString("00"), PlanePositions[i]);
			}
		}
		public void StartStop(bool doStart)
		{
			// Stopping pushes only the disabled flags and leaves the plane arrays as they were;
			// restarting just lets Update run again.
			if (IsRunning == doStart) return;
			if (!doStart)
			{
				for (int i = 0; i < MaxGroupCount; i++)
				{
					GroupDisabled[i] = 1.0f;
				}
				Shader.SetGlobalFloatArray("GroupDisabled", GroupDisabled);
			}
			IsRunning = doStart;
		}
		public void AddCutoutSection(Id<UniqueCutoutGroupId> groupId, Transform cutoutTransform)
		{
			Quamelor.BaseDALMERA.Development.DBug.Log(groupId.ToString(), VerbosityLevel.Exhaustive);
			if (!CutoutSectionLibrary.ContainsKey(groupId))
			{
				CutoutSectionLibrary.Add(groupId, new List<Transform>());
			}
			// Registering the same transform twice is ignored and does not trigger a refresh.
			if (CutoutSectionLibrary[groupId].Contains(cutoutTransform)) return;
			CutoutSectionLibrary[groupId].Add(cutoutTransform);
			HasGroupUpdate = true;
		}
		public void RemoveCutoutSection(Id<UniqueCutoutGroupId> groupId, Transform cutoutTransform)
		{
			if (!CutoutSectionLibrary.ContainsKey(groupId))
			{
				return;
			}
			if (!CutoutSectionLibrary[groupId].Contains(cutoutTransform))
			{
				return;
			}
			CutoutSectionLibrary[groupId].Remove(cutoutTransform);

			// Empty groups are removed so that every group kept has at least one transform for
			// GetSqrGroupDistances to read.
			if (CutoutSectionLibrary[groupId].Count == 0)
			{
				CutoutSectionLibrary.Remove(groupId);
			}
			HasGroupUpdate = true;
		}
	}
}
