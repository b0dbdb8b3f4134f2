using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Xunit;

namespace Quamelor.Tests
{
	public class EditorInterfaceTests
	{
		static Raise ShowConfig(string text)
		{
			return delegate
			{
				ToolConfigPanel.Instance.ClearPanel();
				ToolConfigPanel.Instance.GetSpawner(ListPanelAreaType.Content).AddText(text);
			};
		}

		// D8: tool panels spawn the tools whose checks pass, a tool fills the config panel, the minor
		// tools follow the active major tool, a respawn asks the checks again, closing clears all.
		[Fact]
		public void ToolPanelsFillTheConfigPanelAndRespawn()
		{
			using (new TestScene())
			{
				bool lifecycleShown = false;
				ToolButton projects = new ToolButton("\uF64F", "Projekte", ShowConfig("Ihre Projekte"), new ToolButton[0], ConstantDelegates.True, ConstantDelegates.False);
				ToolButton configure = new ToolButton(FontAwesome.Layers, "Konfigurieren", null, new ToolButton[0], ConstantDelegates.True, ConstantDelegates.False);
				ToolButton lifecycle = new ToolButton("\uF1D8", "Update verwalten", ShowConfig("Status"), new ToolButton[0], () => lifecycleShown, ConstantDelegates.True);
				ToolButton layers = new ToolButton(FontAwesome.Layers, "Ebenen", ShowConfig("Ebene 1"), new[] { configure }, ConstantDelegates.True, ConstantDelegates.False);
				ToolPanelContent major = new ToolPanelContent();
				major.SetAreaButtons(ListPanelAreaType.Left, new[] { projects, configure });
				major.SetAreaButtons(ListPanelAreaType.Right, new[] { lifecycle });
				ToolPanelContent minor = new ToolPanelContent();
				minor.SetAreaButtons(ListPanelAreaType.Left, new[] { layers });
				EditorInterface.Instance.SetUp(major, minor);

				string shown = InterfaceScene.Console("tree", "click Projekte", "tree");
				Assert.Contains("Label  \"Projekte\"", shown);
				Assert.DoesNotContain("Update verwalten", shown);
				Assert.DoesNotContain("Ebenen", shown);
				Assert.Contains("Text  \"Ihre Projekte\"", shown);
				Assert.Same(projects, EditorInterface.Instance.ToolAdmin.ToolPanel_Major.GetActiveTool());

				shown = InterfaceScene.Console("click Konfigurieren", "click Ebenen", "tree");
				Assert.Contains("Label  \"Ebenen\"", shown);
				Assert.True(EditorInterface.Instance.ToolAdmin.ToolPanelTarget_Minor.IsVisible);
				Assert.Contains("Text  \"Ebene 1\"", shown);
				Assert.Same(layers, EditorInterface.Instance.ToolAdmin.ToolPanel_Minor.GetActiveTool());

				lifecycleShown = true;
				shown = InterfaceScene.Console("call ToolAdmin.RespawnTools", "wait 0.1", "tree");
				Assert.Contains("Label  \"Update verwalten\"", shown);

				shown = InterfaceScene.Console("call EditorInterface.CloseAllPanels", "tree");
				Assert.DoesNotContain("Ebene", shown);
				Assert.Null(EditorInterface.Instance.ToolAdmin.ToolPanel_Major.GetActiveTool());
				Assert.False(EditorInterface.Instance.ToolAdmin.ToolConfigPanel.IsVisible);
				Assert.False(EditorInterface.Instance.ToolAdmin.ToolPanelTarget_Minor.IsVisible);
			}
		}
	}
}
