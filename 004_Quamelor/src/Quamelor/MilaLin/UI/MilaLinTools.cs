/*
 * Builds the shared toolbar buttons once, in the static constructor. Each button pairs an icon
 * string and a German label with a click action, an array of parent buttons, a visibility check
 * and a final ConstantDelegates value. The checks are delegates evaluated only when invoked, not
 * at construction. They read the viewer's active node type, the focused project, edit mode and the
 * logged-in account. ButtonConfigure must be built before the Models, Layers and Material buttons
 * because they reference it as their parent. ToolHierarchy places these buttons into its panels.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.MilaLin.Lifecycle;
using Quamelor.MilaLin.UI.Edit;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Tools;
using Quamelor.BaseDALMERA.UI;
using Prirevo.AccountUtil;
using Account = Prirevo.AccountUtil.Account;

namespace Quamelor.MilaLin.UI
{
	public class MilaLinTools
	{

		/// <summary>
		/// All of these fields are null until the static constructor runs, which happens on first
		/// access to any member of the class.
		/// </summary>
		public static ToolButton  ButtonProjects;
		public static ToolButton  ButtonConfigure;
		public static ToolButton  ButtonLifecycle;
		public static ToolButton  ButtonEnterEditMode;
		public static ToolButton  ButtonExitEditMode;
		public static ToolButton  ButtonLeaveProject;
		public static ToolButton  ButtonInfo;
		public static ToolButton  ButtonVistas;
		public static ToolButton  ButtonTime;
		public static ToolButton  ButtonAccount;
		public static ToolButton  ButtonMessages;
		public static ToolButton  ButtonVR;
		public static ToolButton  ButtonScreenshot;
		public static ToolButton  ButtonEditorFaq;
		public static ToolButton  ButtonModels;
		public static ToolButton  ButtonLayers;
		public static ToolButton  ButtonMaterialPainter;
		public static ToolButton  ButtonImages;

		/// <summary>
		/// Runs on first access to this class. Each callback and check looks its tab up when it
		/// runs, so a scene loaded again is served by its own tabs.
		/// </summary>
		static MilaLinTools()
		{
			ButtonProjects = new ToolButton(
				"\uF64F",
				"Projekte",
				() => ProjectConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				GetViewerMode_IsWorld,
				ConstantDelegates.False);

			// Has no click action. It serves as the parent of the Models, Layers and Material
			// buttons, and its check is true whenever any of those three would be visible.
			ButtonConfigure = new ToolButton(
				                  FontAwesome.Layers,
				                  "Konfigurieren",
				                  null,
				                  new ToolButton[0],
				                  GetProjectIsConfigurable,
				                  ConstantDelegates.False);

			// This is the only button whose final delegate is ConstantDelegates.True rather than
			// False.
			ButtonLifecycle = new ToolButton(
				"\uF1D8",
				"Update verwalten",
				() => LifecycleConfigTab.Instance.ToggleSmart(), new ToolButton[0], GetLifecycleIsDisplayable, ConstantDelegates.True);

			ButtonEnterEditMode = new ToolButton(
				"\uF044",
				"Editor starten",
				() => EnterEditModeConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				GetCanStartEditMode,
				ConstantDelegates.False);

			// Uses the same icon as ButtonLeaveProject. The two never show together, because this
			// check requires edit mode on and GetCanLeaveProject requires it off.
			ButtonExitEditMode = new ToolButton(
				"\uF52B",
				"Editieren beenden",
				() => ExitEditModeConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				() => EditMode.Instance.GetIsEnabled(),
				ConstantDelegates.False);

			ButtonLeaveProject = new ToolButton(
				"\uF52B",
				"Projekt verlassen",
				() => ExitProjectConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				GetCanLeaveProject,
				ConstantDelegates.False);

			ButtonInfo = new ToolButton(
				"\uF05A",
				"Informationen",
				() => InfoConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				GetViewerMode_IsProject,
				ConstantDelegates.False);

			ButtonVistas = new ToolButton(
				"\uF21D",
				"Standpunkte",
				() => VistaConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				() => VistaLocationAdmin.Instance.GetHasAnyVistas(),
				ConstantDelegates.False);

			ButtonTime = new ToolButton(
				"\uF017",
				"Zeit",
				() => TimeConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				ConstantDelegates.True,
				ConstantDelegates.False);

			ButtonAccount = new ToolButton(
				"\uF007",
				"Benutzerkonto",
				() => AccountConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				GetViewerMode_IsWorld,
				ConstantDelegates.False);

			ButtonMessages = new ToolButton(
				"\uF0E0",
				"Nachrichten",
				() => MessagesConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				() => MessageWindow.Instance.GetHasNewMessages(),
				ConstantDelegates.False);

			ButtonVR = new ToolButton(
				"\uF729",
				"Virtual Reality",
				() => XrConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				ConstantDelegates.True,
				ConstantDelegates.False);

			// The only button here whose action calls Open rather than ToggleSmart.
			ButtonScreenshot = new ToolButton(
				"\uF030",
				"Screenshot",
				() => Screenshot_UI.Instance.Open(),
				new ToolButton[0],
				ConstantDelegates.True,
				ConstantDelegates.False);

			ButtonEditorFaq = new ToolButton(
				"\uF128",
				"Editor FAQ",
				() => EditorFaqConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				() => EditMode.Instance.GetIsEnabled(),
				ConstantDelegates.False);

			// Lists ButtonConfigure as its parent, and its check is one of the three that
			// GetProjectIsConfigurable combines.
			ButtonModels = new ToolButton(
				"\uF1B2",
				"Modelle",
				() => ModelConfigTab.Instance.ToggleSmart(),
				new[] {ButtonConfigure},
				() => ModelConfigTab.Instance.GetHasMultipleModels(),
				ConstantDelegates.False);

			ButtonLayers = new ToolButton(
				FontAwesome.Layers,
				"Ebenen",
				() => LayerConfigTab.Instance.ToggleSmart(),
				new[] {ButtonConfigure},
				() => LayerConfigTab.Instance.GetHasLayers(),
				ConstantDelegates.False);

			ButtonMaterialPainter = new ToolButton(
				FontAwesome.Paint,
				"Material",
				() => MaterialConfigTab.Instance.ToggleSmart(),
				new[] {ButtonConfigure},
				() => MaterialConfigTab.Instance.GetMaterialsAreConfigurable(),
				ConstantDelegates.False);

			// Its visibility goes through ImageVerticalTab.GetCanBeEnabled, which logs an error
			// each time it finds no focused project or no valid location.
			ButtonImages = new ToolButton(
				"\uF03E",
				"Bilder",
				() => ImageConfigTab.Instance.ToggleSmart(),
				new ToolButton[0],
				() => ImageVerticalTab.Instance.GetCanBeEnabled(),
				ConstantDelegates.False);
		}

		private static bool GetViewerMode_IsWorld()
		{
			return ViewerNodeMovement.Instance.GetActiveNodeType() == UiNodeType.World;
		}

		private static bool GetViewerMode_IsModel()
		{
			return
				ViewerNodeMovement.Instance.GetActiveNodeType() == UiNodeType.Model;
		}

		/// <summary>
		/// True inside a project, whether the active node is a model or an empty project. World and
		/// any other node type give false.
		/// </summary>
		private static bool GetViewerMode_IsProject()
		{
			return
				ViewerNodeMovement.Instance.GetActiveNodeType() == UiNodeType.Model ||
				ViewerNodeMovement.Instance.GetActiveNodeType() == UiNodeType.EmptyProject;
		}

		/// <summary>
		/// Ors exactly the checks of the three child buttons, so ButtonConfigure shows whenever at
		/// least one child would.
		/// </summary>
		private static bool GetProjectIsConfigurable()
		{
			return
				ModelConfigTab.Instance.GetHasMultipleModels() ||
				LayerConfigTab.Instance.GetHasLayers() ||
				MaterialConfigTab.Instance.GetMaterialsAreConfigurable();
		}

		private static bool GetCanStartEditMode()
		{
			return false;
		}

		/// <summary>
		/// Expects a logged-in account and a focused project. It is only called after
		/// GetLifecycleIsDisplayable has confirmed a focused project. Both values are computed
		/// before they are combined, so the owner comparison runs even for an admin.
		/// </summary>
		private static bool GetIsAdminOrOwner()
		{
			AccountData accountData = Account.GetLoggedInAccountDetails();

			bool isAdmin = accountData.GetIsAdmin(false);

			bool isOwner =
				accountData.GetId() ==
				ProjectFocus.Instance.GetFocussedProject().GetProjectData()
					.OwnerId;

			return isAdmin || isOwner;
		}

		/// <summary>
		/// Hidden in edit mode, where ButtonExitEditMode is offered instead.
		/// </summary>
		private static bool GetCanLeaveProject()
		{
			return
				GetViewerMode_IsProject() &&
				!EditMode.Instance.GetIsEnabled();
		}

		/// <summary>
		/// Shown only to an admin or the project owner, outside edit mode, for Update or
		/// Approval versions of projects that are not released. Order matters: &amp;&amp; short-circuits, so
		/// the metadata lookups and GetIsAdminOrOwner only run once a focused project exists.
		/// </summary>
		public static bool GetLifecycleIsDisplayable()
		{
			// Example: the owner viewing an Update version whose lifecycle status is not RELEASED,
			// with edit mode off, gets true. The same project once RELEASED gets false.
			return
				ProjectFocus.Instance.GetHasFocussedProject() &&
			               (
				               ProjectFocus.Instance
					               .GetFocussedProjectMetadata().Version ==
				               ArchStructureDALMERA.ProjectVersionType.Update ||
				               ProjectFocus.Instance
					               .GetFocussedProjectMetadata().Version ==
				               ArchStructureDALMERA.ProjectVersionType.Approval
			               ) &&
			               (
				               !ProjectLifecycle.Instance
					               .GetProjectMatchesLifecycleStatus(
						               ArchStructureDALMERA.ProjectLifecycleStatus
							               .RELEASED)
			                ) &&
			               !EditMode.Instance.GetIsEnabled() &&
			               GetIsAdminOrOwner();
		}
	}
}
