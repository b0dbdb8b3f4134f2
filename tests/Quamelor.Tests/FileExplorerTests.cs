using System.Collections.Generic;
using System.IO;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Xunit;

namespace Quamelor.Tests
{
	public class FileExplorerTests
	{
		static string MakeFolder(string root)
		{
			string folder = Path.Combine(root, "pick");
			Directory.CreateDirectory(Path.Combine(folder, "plans"));
			File.WriteAllText(Path.Combine(folder, "model.obj"), "o");
			File.WriteAllText(Path.Combine(folder, "site.png"), "p");
			File.WriteAllText(Path.Combine(folder, ".hidden"), "h");
			return folder;
		}

		// D3: folders before files, up, go to a typed path, pick one file, pick a folder, abort.
		[Fact]
		public void PicksFilesAndFoldersThroughTheConsole()
		{
			using (TestScene scene = new TestScene())
			{
				string folder = MakeFolder(scene.DataRoot);
				FileExplorer explorer = InterfaceScene.FileExplorer();
				List<string> picked = null;
				explorer.Open(ExplorerMode.OneFile, paths => picked = paths, folder);

				string shown = InterfaceScene.Console("tree");
				Assert.Contains("\"Datei wählen\"", shown);
				Assert.True(shown.IndexOf("\"plans\"") < shown.IndexOf("\"model.obj\""));
				Assert.True(shown.IndexOf("\"plans\"") < shown.IndexOf("\"site.png\""));
				Assert.DoesNotContain(".hidden", shown);

				shown = InterfaceScene.Console("click plans", "tree", "call FileExplorer.OnClickUp", "tree", "type InputPath " + folder + "/plans", "tree");
				Assert.Contains("[InputField \"" + Path.Combine(folder, "plans") + "\"]", shown);
				Assert.Contains("[InputField \"" + folder + "\"]", shown);

				InterfaceScene.Console("call FileExplorer.OnClickUp", "click model.obj", "click site.png", "call FileExplorer.OnCLickOk");
				Assert.Equal(new[] { Path.Combine(folder, "site.png") }, picked);
				Assert.False(explorer.Panel.activeSelf);

				explorer.Open(ExplorerMode.TargetFolder, paths => picked = paths, folder);
				shown = InterfaceScene.Console("tree", "click plans", "call FileExplorer.OnCLickOk");
				Assert.Contains("\"Ordner wählen\"", shown);
				Assert.DoesNotContain("model.obj", shown);
				Assert.Equal(new[] { Path.Combine(folder, "plans") }, picked);

				explorer.Open(ExplorerMode.MultipleFiles, paths => picked = paths, folder);
				InterfaceScene.Console("click model.obj", "call FileExplorer.OnCLickClose");
				Assert.Empty(picked);
				Assert.False(explorer.Panel.activeSelf);
			}
		}

		// D4: stage files for upload: the explorer adds a new file, old and new are listed, a click removes one.
		[Fact]
		public void StagesFilesForUpload()
		{
			using (TestScene scene = new TestScene())
			{
				string folder = MakeFolder(scene.DataRoot);
				string staging = Path.Combine(scene.DataRoot, "upload");
				Directory.CreateDirectory(staging);
				File.WriteAllText(Path.Combine(staging, "plan.pdf"), "old");
				InterfaceScene.FileExplorer();
				int continued = 0;
				PanelUploadFiles.Instance.OpenUploadFileSelection("Hochladen", "Wählen Sie Ihre Dateien.", staging, () => continued++);

				string shown = InterfaceScene.Console("tree", "click Dateien wählen", "type InputPath " + folder, "click model.obj", "call FileExplorer.OnCLickOk", "tree");
				Assert.Contains("\"plan.pdf (alt)\"", shown);
				Assert.Contains("\"model.obj (neu)\"", shown);
				Assert.True(File.Exists(Path.Combine(staging, "model.new.obj")));

				shown = InterfaceScene.Console("click plan.pdf (alt)", "click model.obj (neu)", "tree");
				Assert.Empty(Directory.GetFiles(staging));
				Assert.Contains("\"keine Dateien gewählt\"", shown);
				Assert.Contains("Positive  [Button, disabled]", shown);

				File.WriteAllText(Path.Combine(staging, "plan.pdf"), "old");
				InterfaceScene.Console("click Dateien wählen", "call FileExplorer.OnCLickClose", "click weiter");
				Assert.Equal(1, continued);
			}
		}
	}
}
