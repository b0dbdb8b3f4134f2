using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.MilaLin.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class ViewerInterfaceTests
	{
		// D7: the reminder tab that entering a project adds: an approved update's approval version
		// shows its tab in the warning colour of the viewer interface's default style; leaving the
		// project takes it away; the update's tab shows no state.
		[Fact]
		public void ReminderTabsShowTheEnteredVersionsState()
		{
			(AppScene app, _) = CollaborationTests.StartAs(Backend.Admin, Backend.AdminPassword, seed => seed.Find("projects", 2)["status"] = "APPROVED");
			using (app)
			{
				WorldTests.Enter(app, "Altstadthof", "Bewilligung öffnen");
				Assert.Contains("Icon  \"\\uF00C\"", app.Console("tree"));
				Assert.Equal(Color.yellow, ReminderGroup.Instance.Spawner.GetComponentInChildren<ReminderTab>().StatePanel.color);

				app.Console("click Projekt verlassen", "click bestätigen");
				Assert.True(EngineLoop.RunUntil(() => ViewerNodeMovement.Instance.GetActiveNodeType() == UiNodeType.World, 10f));
				Assert.DoesNotContain("ReminderTab", app.Console("tree"));
				WorldTests.Enter(app, "Altstadthof", "Update prüfen");
				Assert.Contains("Icon  \"\\uF46C\"", app.Console("tree"));
				Assert.False(ReminderGroup.Instance.Spawner.GetComponentInChildren<ReminderTab>().StatePanel.enabled);
			}
		}

		// D9: the viewer interface sets up its layers with their titles and yields to a dialog,
		// the character panel switches characters, the vertical panel follows the screen's
		// orientation: in portrait the camera the app looks through, and the one switched to,
		// draw into the lower part.
		[Fact]
		public void ViewerInterfaceCharacterSwitchAndPortraitLayout()
		{
			using (AppScene app = new AppScene())
			{
				try
				{
					string shown = app.Console("tree");
					Assert.Contains("Title  \"Konfigurieren\"", shown);
					Assert.Contains("Title  \"Mehr...\"", shown);
					Assert.Contains("PlacesTitle  \"Erkunden\"", shown);
					Assert.Matches("DetailsButton  \\[Button\\]", shown);
					Assert.Equal(1, PlayerPrefs.GetInt("OpenQuickToolTabAtStart"));

					Assert.Contains("DetailsButton  [Button, disabled]", app.Console("click Optionen", "tree"));
					app.Console("click abbrechen", "click DetailsButton");
					Assert.Equal(0, PlayerPrefs.GetInt("OpenQuickToolTabAtStart"));

					Screen.SetResolution(1080, 1920, false);
					app.Console("call PanelVertical.ShowHide true");
					PanelVertical vertical = EditorInterface.Instance.PanelVertical;
					Assert.Equal(new Vector2(1, 0.666f), vertical.Base_Transform.anchorMax);
					Assert.Equal(0.666f, CameraAdmin.Instance.GetMainCamera().rect.height);
					shown = app.Console("type Dropdown Standpunkte", "tree");
					Assert.Equal(CharacterType.Vista, CharacterAdmin.Instance.GetCurrentCharacterType());
					Assert.Contains("[Dropdown \"Standpunkte\" of \"Fliegen|Standpunkte\"]", shown);
					Assert.Equal(new Rect(0f, 0f, 1f, 0.666f), CameraAdmin.Instance.GetMainCamera().rect);
					Screen.SetResolution(1920, 1080, false);
					app.Console("wait 0.1");
					Assert.Equal(new Vector2(1, 1), vertical.Base_Transform.anchorMax);
					Assert.Equal(1f, CameraAdmin.Instance.GetMainCamera().rect.height);
				}
				finally
				{
					Screen.SetResolution(1920, 1080, false);
				}
			}
		}

		// A8: the interface's window button switches to full screen and back to the window's size.
		[Fact]
		public void FullscreenButtonTogglesTheWindow()
		{
			using (AppScene app = new AppScene())
			{
				try
				{
					app.Console("click Fenster / Vollbild");
					Assert.True(Screen.fullScreen);
					Assert.Equal(1920, Screen.width);
					Assert.True(FullscreenButton.Instance.WindowIcon.IsSelected);
					app.Console("click Fenster / Vollbild");
					Assert.False(Screen.fullScreen);
					Assert.Equal(900, Screen.height);
				}
				finally
				{
					Screen.SetResolution(1920, 1080, false);
				}
			}
		}
	}
}
