using System.Collections.Generic;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Interface.Style;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Quamelor.Packages.InterfaceDALMERA.ViewerInterface;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class ViewerInterfaceTests
	{
		class Vista : IVistaInstance
		{
			public InfoData Info;

			public InfoData GetInfo() { return Info; }
			public Transform GetCameraLocation() { return null; }
			public Transform GetLookTarget() { return null; }
		}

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

		// D9: the viewer interface sets up its layers and yields to a dialog, the character panel
		// switches characters and vistas, the vertical panel follows the screen's orientation.
		[Fact]
		public void ViewerInterfaceCharacterSwitchAndPortraitLayout()
		{
			using (new TestScene())
			{
				try
				{
					PanelUserFeedback dialog = PanelUserFeedback.Instance;
					ViewerInterface viewer = ViewerInterface.Instance;
					viewer.gameObject.AddComponent<ViewerInterface_PanelContext>();
					string shown = InterfaceScene.Console("tree");
					Assert.Contains("\"Mehr...\"", shown);
					Assert.Matches("DetailsButton  \\[Button\\]", shown);
					Assert.Equal(1, PlayerPrefs.GetInt("OpenQuickToolTabAtStart"));
					Assert.NotNull(AppStyleVariable.GetActiveStyle());

					HelpMenu.Instance.Open();
					Assert.Contains("DetailsButton  [Button, disabled]", InterfaceScene.Console("tree"));
					InterfaceScene.Console("click schliessen", "click DetailsButton");
					Assert.Equal(0, PlayerPrefs.GetInt("OpenQuickToolTabAtStart"));

					CharacterAdmin.Instance.SetAvaillableCharacterTypes(CharacterType.Fly, new List<CharacterType> { CharacterType.Fly, CharacterType.Orbit, CharacterType.Vista }, CharacterType.XR_Free, new List<CharacterType> { CharacterType.XR_Free });
					CharacterPanel.Instance.SetUp();
					InfoData entrance = ScriptableObject.CreateInstance<InfoData>();
					entrance.DisplayName = "Eingang";
					VistaLocationAdmin.Instance.SetAvaillableVistas(new List<IVistaInstance> { new Vista { Info = entrance }, new Vista() });
					shown = InterfaceScene.Console("type Dropdown Umkreisen", "click Next_Button", "tree");
					Assert.Equal(CharacterType.Orbit, CharacterAdmin.Instance.GetCurrentCharacterType());
					Assert.Contains("[Dropdown \"Umkreisen\" of \"Fliegen|Umkreisen|Standpunkte\"]", shown);
					Assert.Contains("Dropdown_Icon  \"\\uF2F1\"", shown);
					Assert.Contains("Label_Text  \"Eingang\"", shown);
					Assert.True(CharacterPanel.Instance.Info_Box.activeSelf);

					shown = InterfaceScene.Console("click Info_Button", "click Last_Button", "tree");
					Assert.Contains("Title  \"Eingang\"", shown);
					Assert.Contains("Label_Text  \"Standpunkt 2\"", shown);
					Assert.False(CharacterPanel.Instance.Info_Box.activeSelf);

					PanelVertical vertical = new GameObject("PanelVertical").AddComponent<PanelVertical>();
					GameObject landscapeOnly = new GameObject("LandscapeOnly");
					vertical.ObjectsHiddenInLandscape = new[] { landscapeOnly };
					Screen.SetResolution(1080, 1920, false);
					vertical.ShowHide(true);
					Assert.Equal(new Vector2(1, 0.666f), vertical.Base_Transform.anchorMax);
					Assert.Equal(0.666f, CameraAdmin.Instance.GetViewportRect().height);
					Screen.SetResolution(1920, 1080, false);
					InterfaceScene.Console("wait 0.1");
					Assert.Equal(new Vector2(1, 1), vertical.Base_Transform.anchorMax);
					Assert.Equal(1f, CameraAdmin.Instance.GetViewportRect().height);
					Assert.False(landscapeOnly.activeSelf);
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
