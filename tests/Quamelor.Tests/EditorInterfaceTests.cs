using Xunit;

namespace Quamelor.Tests
{
	public class EditorInterfaceTests
	{
		const string MinorTools = "    ToolPanelTarget_Minor\n      Content\n        Body\n        Top\n"
			+ "          Button  [Button]\n            Icon  \"\\uF1B2\"\n            Label  \"Modelle\"\n"
			+ "          Button  [Button]\n            Icon  \"\\uF5FD\"\n            Label  \"Ebenen\"\n"
			+ "          Button  [Button]\n            Icon  \"\\uF1FC\"\n            Label  \"Material\"\n    ToolConfigPanel\n";

		// D8: the tool panels offer the tools whose checks pass where the user is: in the world the
		// projects tool, whose tab fills the config panel; in the entered project its own tools (the
		// respawn lets the projects tool go and clears its list). "Konfigurieren" shows the minor
		// tools, whose layers tab fills the config panel; a respawn keeps the active tools and draws
		// each once; closing all panels closes the minor tools and the config panel.
		[Fact]
		public void ToolPanelsFollowTheWorldAndTheEnteredProject()
		{
			using (AppScene app = WorldTests.LoggedIn(Backend.Anna, Backend.AnnaPassword))
			{
				string shown = app.Console("click Projekte", "tree");
				Assert.Contains("Label  \"Eigene Projekte\"", shown);
				Assert.DoesNotContain("Label  \"Konfigurieren\"", shown);

				WorldTests.Enter(app, "Seeblick");
				shown = app.Console("tree");
				Assert.DoesNotContain("Label  \"Projekte\"", shown);
				Assert.DoesNotContain("Eigene Projekte", shown);
				Assert.Contains("    ToolPanelTarget_Minor\n    ToolConfigPanel\n", shown);
				shown = app.Console("click ToolPanelTarget_Major/Konfigurieren", "click ToolPanelTarget_Minor/Ebenen", "tree");
				Assert.Contains(MinorTools, shown);
				Assert.Contains("Label  \"Variante A\"", shown);

				shown = app.Console("call ToolAdmin.RespawnTools", "wait 0.1", "tree");
				Assert.Contains(MinorTools, shown);
				Assert.Contains("Label  \"Variante A\"", shown);

				shown = app.Console("call EditorInterface.CloseAllPanels", "tree");
				Assert.Contains("    ToolPanelTarget_Minor\n    ToolConfigPanel\n  InfoPanel\n", shown);
				Assert.Contains("Label  \"Konfigurieren\"", shown);
			}
		}
	}
}
