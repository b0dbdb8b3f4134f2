/*
 * A singleton component that arranges the shared MilaLinTools buttons into two panels. The major
 * panel fills its left and right areas; the minor panel fills only its left area. Both panels go
 * to EditorInterface. The tools are then respawned when the viewer changes node, the project
 * lifecycle changes, the vistas change, or an entered project's image tour is generated. Nothing
 * happens until SetUp is called. Each handler only starts the RespawnTools coroutine on this
 * component, so the component must be active for the respawn to run.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.MilaLin.Lifecycle;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.ImageTour;
using Quamelor.BaseDALMERA.Tools;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;

namespace Quamelor.MilaLin.UI
{
	public class ToolHierarchy : MonoBehaviour
	{
		private static ToolHierarchy _inst;

		/// <summary>
		/// Same lookup order as the other singletons: cached component, then a scene search, then a
		/// new GameObject.
		/// </summary>
		public static ToolHierarchy Instance
		{
			get
			{
				if (!_inst)
				{
					_inst = FindObjectOfType<ToolHierarchy>();
				}

				if (!_inst)
				{
					_inst = new GameObject(typeof(ToolHierarchy).ToString())
						.AddComponent<ToolHierarchy>();
				}

				return _inst;
			}
		}

		public static bool GetHasInstance()
		{
			return _inst != null;
		}

		protected bool IsSetUp;

		protected ToolPanelContent MajorTools = new ToolPanelContent();
		protected ToolPanelContent MinorTools = new ToolPanelContent();

		/// <summary>
		/// The panels are filled before EditorInterface.SetUp receives them. Calling SetUp again
		/// adds every handler a second time, so each event would then start two respawns.
		/// </summary>
		public virtual void SetUp()
		{
			IsSetUp = true;
			LoadMajorTools();
			LoadMinorTools();
			EditorInterface.Instance.SetUp(MajorTools, MinorTools);
			ViewerNodeMovement.Instance.OnEnterWorldDelegate +=
				OnEnterWorld;
			ViewerNodeMovement.Instance.OnEnterProjectDelegate +=
				OnEnterProject;
			ViewerNodeMovement.Instance.OnEnterEmptyProjectDelegate +=
				OnEnterEmptyProject;
			ViewerNodeMovement.Instance.OnEnterModelNodeDelegate +=
				OnEnterModelNode;
			ProjectLifecycle.Instance.OnLifecycleChangeDelegate +=
				OnLifecycleChange;
			VistaLocationAdmin.Instance.OnVistasChange_Delegate +=
				OnVistasChange;
		}

		protected virtual void OnEnterWorld()
		{
			StartCoroutine(
				EditorInterface.Instance.ToolAdmin.RespawnTools());
		}

		/// <summary>
		/// Subscribes to the entered project's tour generator on every entry, so entering the same
		/// project again adds another subscription.
		/// </summary>
		protected virtual void OnEnterProject(ProjectInstance instance)
		{
			StartCoroutine(
				EditorInterface.Instance.ToolAdmin.RespawnTools());
			instance.GetProjectController().ImageTourGenerator.
				OnTourGenerated += OnImageTourGenerated;
		}

		protected virtual void OnEnterEmptyProject()
		{
			StartCoroutine(
				EditorInterface.Instance.ToolAdmin.RespawnTools());
		}

		protected virtual void OnEnterModelNode(
			ModelController controller)
		{
			StartCoroutine(
				EditorInterface.Instance.ToolAdmin.RespawnTools());
		}

		protected void OnLifecycleChange()
		{
			StartCoroutine(
				EditorInterface.Instance.ToolAdmin.RespawnTools());
		}

		protected void OnImageTourGenerated(ImageTourData newData)
		{
			StartCoroutine(
				EditorInterface.Instance.ToolAdmin.RespawnTools());
		}

		protected void OnVistasChange()
		{
			StartCoroutine(
				EditorInterface.Instance.ToolAdmin.RespawnTools());
		}


		protected void LoadMajorTools()
		{
			// The order of each array is the order in which the buttons are handed to that panel
			// area.
			MajorTools.SetAreaButtons(
				ListPanelAreaType.Left,
				new[]
				{
					MilaLinTools.ButtonProjects,
					MilaLinTools.ButtonInfo,
					MilaLinTools.ButtonConfigure,
					MilaLinTools.ButtonImages,
					MilaLinTools.ButtonVistas,
					MilaLinTools.ButtonTime,
					MilaLinTools.ButtonExitEditMode,
					MilaLinTools.ButtonLeaveProject
				});

			MajorTools.SetAreaButtons(
				ListPanelAreaType.Right,
				new[]
				{
					MilaLinTools.ButtonLifecycle,
					MilaLinTools.ButtonEnterEditMode,
					MilaLinTools.ButtonMessages,
					MilaLinTools.ButtonScreenshot,
					MilaLinTools.ButtonAccount,
					MilaLinTools.ButtonVR,
					MilaLinTools.ButtonEditorFaq
				});
		}

		protected void LoadMinorTools()
		{
			// Holds only the three children of ButtonConfigure.
			MinorTools.SetAreaButtons(
				ListPanelAreaType.Left,
				new[]
				{
					MilaLinTools.ButtonModels,
					MilaLinTools.ButtonLayers,
					MilaLinTools.ButtonMaterialPainter
				});
		}
	}
}
