using System.IO;
using Quamelor.BaseDALMERA;
using StandIn.Server;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class FileExplorerTests
	{
		/// <summary>
		/// The admin's start, the manufacturing service opened from Bahnhofplatz's info up to the
		/// upload of its 3D models; the server's records can be changed before the start.
		/// </summary>
		static AppScene OpenModelUpload(System.Action<Store> change = null)
		{
			(AppScene app, _) = CollaborationTests.StartAs(Backend.Admin, Backend.AdminPassword, change);
			CollaborationTests.OpenInfo(app, "Bahnhofplatz");
			app.Console("click Upload");
			Assert.True(EngineLoop.RunUntil(() => app.Console("tree").Contains("Title  \"Upload\""), 20f));
			app.Console("click ja", "click weiter");
			return app;
		}

		// D3: folders before files, no hidden ones; into a folder and up; one file only is picked;
		// abort picks none.
		[Fact]
		public void PicksOneFileFromTheFoldersItBrowses()
		{
			using (AppScene app = OpenModelUpload())
			{
				string folder = Path.Combine(Application.DataRoot, "pick");
				Directory.CreateDirectory(Path.Combine(folder, "plans"));
				File.WriteAllText(Path.Combine(folder, "model.obj"), "o");
				File.WriteAllText(Path.Combine(folder, "site.png"), "p");
				File.WriteAllText(Path.Combine(folder, ".hidden"), "h");

				string shown = app.Console("click Dateien wählen", "type InputPath " + folder, "tree");
				Assert.Contains("\"Datei wählen\"", shown);
				Assert.True(shown.IndexOf("\"plans\"") < shown.IndexOf("\"model.obj\""));
				Assert.True(shown.IndexOf("\"plans\"") < shown.IndexOf("\"site.png\""));
				Assert.DoesNotContain(".hidden", shown);

				shown = app.Console("click plans", "tree", "click Ordner hoch", "tree");
				Assert.Contains("[InputField \"" + Path.Combine(folder, "plans") + "\"]", shown);
				Assert.Contains("[InputField \"" + folder + "\"]", shown);

				app.Console("click model.obj", "click site.png", "click übernehmen", "click Dateien wählen", "click model.obj", "click abbrechen");
				shown = app.Console("tree");
				Assert.Contains("Label  \"site.png (neu)\"", shown);
				Assert.DoesNotContain("model.obj", shown);
			}
		}

		// D4: the upload lists the files of an earlier upload as old and the chosen ones as new; a
		// click removes one; with none left it goes no further.
		[Fact]
		public void StagesFilesForUpload()
		{
			using (AppScene app = OpenModelUpload(store => store.Files["/Projects/3/AR/Update/ManufacturingService/Models/Altbau.fbx"] = new byte[] { 1 }))
			{
				string cad = Path.Combine(Application.DataRoot, "CAD");
				Directory.CreateDirectory(cad);
				File.WriteAllText(Path.Combine(cad, "Haus.fbx"), "h");
				string shown = app.Console("click Dateien wählen", "type InputPath " + cad, "click Haus.fbx", "click übernehmen", "tree");
				Assert.Contains("Label  \"Altbau.fbx (alt)\"", shown);
				Assert.Contains("Label  \"Haus.fbx (neu)\"", shown);

				shown = app.Console("click Altbau.fbx (alt)", "click Haus.fbx (neu)", "tree");
				Assert.Contains("\"keine Dateien gewählt\"", shown);
				Assert.Contains("Positive  [Button, disabled]", shown);
				Assert.Empty(Directory.GetFiles(PathsLocal.GetCACHE() + "/Projects/3/AR/Update/ManufacturingService/Models"));
			}
		}
	}
}
