using System.Collections.Generic;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Interface.Style;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class ViewerInterfaceTests
	{
		// D7: reminder tabs show their state colour, answer a click with their id and can be removed.
		[Fact]
		public void ReminderTabsShowStatesAndAnswerClicks()
		{
			using (new TestScene())
			{
				AppStyleVariable style = InterfaceScene.Style();
				AppStyleVariable.SetActiveStyle(style, false);
				ReminderGroup group = InterfaceScene.ReminderGroup(style);
				List<Id<ButtonId>> clicked = new List<Id<ButtonId>>();
				Id<ButtonId> edit = group.AddTab("\uF044", clicked.Add);
				Id<ButtonId> lifecycle = group.AddTab("\uF252", clicked.Add, ReminderTab.DisplayStates.Warning);

				string shown = InterfaceScene.Console("tree", "click \\uF252");
				Assert.Contains("Icon  \"\\uF044\"", shown);
				Assert.Equal(new[] { lifecycle }, clicked);
				ReminderTab[] tabs = group.Spawner.GetComponentsInChildren<ReminderTab>();
				Assert.False(tabs[0].StatePanel.enabled);
				Assert.Equal(Color.yellow, tabs[1].StatePanel.color);

				group.SetTabState(lifecycle, ReminderTab.DisplayStates.Critical);
				Assert.Equal(Color.red, tabs[1].StatePanel.color);
				group.RemoveTab(edit);
				shown = InterfaceScene.Console("tree");
				Assert.DoesNotContain("\\uF044", shown);
				Assert.Contains("\\uF252", shown);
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

		// The window button opens windowed and switches to fullscreen and back to the window's size.
		[Fact]
		public void FullscreenButtonTogglesTheWindow()
		{
			using (new TestScene())
			{
				try
				{
					FullscreenButton button = FullscreenButton.Instance;
					Assert.Equal(1600, Screen.width);
					InterfaceScene.Console("call FullscreenButton.OnClickMaxiMinimize");
					Assert.True(Screen.fullScreen);
					Assert.Equal(1920, Screen.width);
					Assert.True(button.WindowIcon.IsSelected);
					FullscreenButton.Instance.OnClickMaxiMinimize();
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
