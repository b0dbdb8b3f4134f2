/*
 * A vertical tab component that opens only when the viewer enters a model node, the screen is
 * taller than it is wide, and the focused project's image-tour navigation has a valid location.
 * Node-type changes reach it through the OnEnterDifferentNodeType override. The Bilder button in
 * MilaLinTools calls GetCanBeEnabled as its visibility check.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.MilaLin.UI
{
public class ImageVerticalTab : BaseVerticalTab
{
	/// <summary>
	/// Instance
	/// </summary>

	private static ImageVerticalTab _inst;

	/// <summary>
	/// Returns the cached component if there is one, otherwise the first one found in the loaded
	/// scenes, otherwise a new GameObject with a fresh component. Unity's overloaded bool test
	/// treats a destroyed component as missing, so it is looked up again.
	/// </summary>
	public static ImageVerticalTab Instance
	{
		get
		{
			if (!_inst)
			{
				_inst = FindObjectOfType<ImageVerticalTab>();
			}

			if (!_inst)
			{
				_inst =
					new GameObject(typeof(ImageVerticalTab).ToString())
						.AddComponent<ImageVerticalTab>();
			}

			return _inst;
		}
	}

	/// <summary>
	/// Reads the field directly, so it never searches the scene or creates an object the way
	/// Instance can.
	/// </summary>
	public static bool GetHasInstance()
	{
		return _inst != null;
	}

	/// <summary>
	/// Splitscreen
	/// </summary>

	public bool GetCanUseSplitscreen()
	{
		// True only in portrait orientation: 1080x1920 gives true, while a square or landscape
		// screen gives false.
		return Screen.height > Screen.width;
	}

	public bool GetIsDisplayingSplitscreen()
	{
		return GetIsActiveTab() && GetCanUseSplitscreen();
	}

	/// <summary>
	/// BaseViewerTab
	/// </summary>

	protected override void OnEnterDifferentNodeType(UiNodeType type)
	{
		// Any node type other than Model closes the tab.
		if (type == UiNodeType.Model)
		{
			OpenCloseTab(
				GetCanBeEnabled() &&
				Screen.height > Screen.width);
		}
		else
		{
			OpenCloseTab(false);
		}
	}

	protected override void ClearStats()
	{
	}

	protected override void SpawnTab()
	{
		ProjectInstance project =
			ProjectFocus.Instance.GetFocussedProject();

		if (project == null)
		{
			DBug.Log(
				"No focused Project found!",
				"Quamelor.MilaLin.UI.ImageVerticalTab::SpawnTab",
				VerbosityLevel.Errors, false);
			return;
		}

		ClearStats();
	}

	public bool GetCanBeEnabled()
	{
		ProjectInstance project =
			ProjectFocus.Instance.GetFocussedProject();

		// Each failed check is logged at error verbosity before returning false, so every call
		// from a tool button's visibility check can log again.
		if (project == null)
		{
			DBug.Log(
				"No focused Project found!",
				"Quamelor.MilaLin.UI.ImageVerticalTab::GetCanBeEnabled",
				VerbosityLevel.Errors, false);
			return false;
		}

		if (!project.GetProjectController().ImageTourNavigation
			.GetHasValidLocation())
		{
			DBug.Log(
				"No valid Location found!",
				"Quamelor.MilaLin.UI.ImageVerticalTab::GetCanBeEnabled",
				VerbosityLevel.Errors, false);
			return false;
		}

		return true;
	}
}
}
