using System;
using System.IO;
using System.Linq;
using Prirevo.DataUtil;
using Prirevo.ProjectUtil;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using StandIn.Server;
using UnityEngine;
using Xunit;
using Project = Prirevo.ProjectUtil.Project;

namespace Quamelor.Tests
{
	public class ManufacturingTests
	{
		/// <summary>
		/// Creates the folder if needed and writes a file whose contents are its own name, so every
		/// staged file is distinct and nonempty.
		/// </summary>
		static void Stage(string folder, string name)
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, name), name);
		}

		// F6: the admin opens the manufacturing service from a project's info, stages a CAD model,
		// plans and a site plan through the upload panel, names the layers and sends the task; the
		// task is downloaded again, archived, and marked complete.
		[Fact]
		public void ServiceIsOpenedFromAProjectAndTheTaskSentArchivedAndCompleted()
		{
			(AppScene app, Store store) = CollaborationTests.StartAs(Backend.Admin, Backend.AdminPassword);
			// Disposing the scene at the end tears it down even when an assertion throws.
			using (app)
			{
				string cad = Path.Combine(Application.DataRoot, "CAD");
				foreach (string name in new[] { "Haus.fbx", "Grundriss.pdf", "Situation.pdf" })
				{
					Stage(cad, name);
				}
				string mail = Path.Combine(Application.DataRoot, "Mail");
				Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", mail);
				try
				{
					CollaborationTests.OpenInfo(app, "Bahnhofplatz");
					app.Console("click Upload");
					// The upload panel opens asynchronously, so the engine loop runs until the
					// console tree shows its title.
					Assert.True(EngineLoop.RunUntil(() => app.Console("tree").Contains("Title  \"Upload\""), 20f));
					// Shared prefix that opens the file chooser on the staged CAD folder; each
					// step then appends which file to pick.
					string[] choose = { "click Dateien wählen", "type InputPath " + cad };
					// The plan step comes first (Grundriss.pdf), then the model (Haus.fbx), then
					// the site plan (Situation.pdf).
					app.Console("click ja", "click zurück", "click nächster Schritt");
					app.Console(choose.Concat(new[] { "click Grundriss.pdf", "click übernehmen" }).ToArray());
					// Steps back once and forward again before choosing the model.
					app.Console("click weiter", "click vorheriger Schritt", "click weiter");
					app.Console(choose.Concat(new[] { "click Haus.fbx", "click übernehmen", "click weiter", "click nächster Schritt" }).ToArray());
					string shown = app.Console(choose.Concat(new[] { "click Situation.pdf", "click übernehmen", "tree" }).ToArray());
					// A file chosen in this session is labelled with "(neu)".
					Assert.Contains("Label  \"Situation.pdf (neu)\"", shown);
					// Last step names the layers in the feedback panel, then confirms sending with
					// "ja".
					app.Console("click weiter", "click PanelUserFeedback/Content/Body/Button", "type keine Angaben Geschosse", "click zurück", "click nächster Schritt", "click ja");

					Assert.True(EngineLoop.RunUntil(() => app.Console("tree").Contains("Title  \"Senden Erfolgreich\""), 20f));
					shown = app.Console("tree");
					Assert.DoesNotContain("Bereit zum Senden", shown);
					app.Console("click weiter", "click Upload");
					Assert.True(EngineLoop.RunUntil(() => app.Console("tree").Contains("Title  \"In Bearbeitung\""), 20f));
					shown = app.Console("tree");
					Assert.Contains("Label  \"abschliessen\"", shown);
					// Project 3, Update version, laid out as
					// /Projects/{id}/AR/{version}/ManufacturingService, the same layout PathTests
					// checks.
					const string task = "/Projects/3/AR/Update/ManufacturingService";
					Assert.True(store.Files.ContainsKey(task + "/Models/Haus.new.fbx"));
					Assert.True(store.Files.ContainsKey(task + "/Plans/Grundriss.new.pdf"));
					Assert.True(store.Files.ContainsKey(task + "/SitePlans/Situation.new.pdf"));
					// Only the model, not the plans, is copied to the model upload archive.
					Assert.Equal(new[] { "Haus.new.fbx" }, store.FilesUnder("/Projects/3/AR/Update/UploadArchive/model").Select(Path.GetFileName));
					Assert.Contains("Bahnhofplatz (3)", File.ReadAllText(Directory.GetFiles(mail).Single()));

					// Downloads the task into exactly one subfolder under GetOUT(); "wait 1" gives
					// the download time to finish.
					app.Console("click ordner öffnen", "wait 1");
					string archived = Directory.GetDirectories(PathsLocalShared.GetOUT() + task).Single();
					Assert.True(File.Exists(archived + "/Models/Haus.new.fbx"));

					// Completing returns the panel to "Upload" and writes ProgressMessage
					// "Complete" into Instructions.json on the server.
					app.Console("click abschliessen");
					Assert.True(EngineLoop.RunUntil(() => app.Console("tree").Contains("Title  \"Upload\""), 20f));
					JSONNode instructions = JSONNode.Parse(System.Text.Encoding.UTF8.GetString(store.Files[task + "/Instructions.json"]));
					Assert.Equal("Complete", (string)instructions["ProgressMessage"]);
					Assert.Equal("Geschosse", (string)instructions["LayerDivision"]);
					Assert.True(store.Files.ContainsKey(task + "/Models/Haus.fbx"));
				}
				finally
				{
					Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", null);
				}
			}
		}

		[Fact]
		public void TaskIsUploadedWithItsModelsThenDownloadedAndArchived()
		{
			// Same send and archive path without UI, for project 1 ("Seeblick"); Backend.Answer
			// turns a callback API into a returned value.
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				string mail = Path.Combine(Application.DataRoot, "Mail");
				Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", mail);
				try
				{
					ProjectInstanceMetadata seeblick = new ProjectMetadata(Backend.Answer(callback => Project.GetProjectMetadata(callback, 1))).ToProjectInstanceMetadata(ProjectVersionType.Update);
					ManufacturingService service = ManufacturingService.Instance;
					// Each category has its own local staging folder, which SendTask uploads from.
					Stage(service.GetPathManufacturingService(seeblick, ManufacturingService.FileCategory.Model), "Haus.fbx");
					Stage(service.GetPathManufacturingService(seeblick, ManufacturingService.FileCategory.Plan), "Grundriss.pdf");
					Stage(service.GetPathManufacturingService(seeblick, ManufacturingService.FileCategory.SitePlan), "Situation.pdf");
					ManufacturingInstructions instructions = ScriptableObject.CreateInstance<ManufacturingInstructions>();
					instructions.SetLayerDivision("Geschosse");
					Backend.Run(service.SendTask(seeblick, instructions));

					Assert.Equal(new[] { "Instructions.json", "Models", "Plans", "SitePlans" }, Backend.Names(Backend.Answer(callback => Project.FindFiles(callback, ProjectVersionType.Update, "/ManufacturingService", "1"))));
					// The models, and only they, go to the model upload archive, with a conversion request.
					Assert.Equal(new[] { "Haus.new.fbx" }, Backend.Names(Backend.Answer(callback => Project.FindFiles(callback, ProjectVersionType.Update, "/UploadArchive/model", "1"))));
					// Sending also leaves a conversion.ready marker in the project's upload
					// folder.
					Assert.Contains("conversion.ready", Backend.Names(Backend.Answer(callback => Upload.FindFiles("1", callback, false))));
					Assert.Contains("Seeblick (1)", File.ReadAllText(Directory.GetFiles(mail).Single()));

					// Deleting the local copy forces DownloadToArchive to fetch everything back
					// from the server, so the checks below prove the round trip.
					Directory.Delete(PathsLocal.GetCACHE() + ProjectPath.GetManufacturingService(seeblick), true);
					Backend.Run(service.DownloadToArchive(seeblick));
					Assert.True(service.GetHasUploadedFiles(seeblick));
					Assert.Equal("Geschosse", service.GetInstructions(seeblick).LayerDivision);
					// After the download a plan's FileName has neither its extension nor ".new".
					Assert.Equal("Grundriss", service.GetFiles(seeblick, ManufacturingService.FileCategory.Plan).Single().FileName);
					string archived = Directory.GetDirectories(PathsLocalShared.GetOUT() + ProjectPath.GetManufacturingService(seeblick)).Single();
					// The archive here holds Haus.fbx, whereas the UI test finds Haus.new.fbx
					// before completing.
					Assert.True(File.Exists(archived + "/Models/Haus.fbx"));
				}
				finally
				{
					Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", null);
				}
			}
		}
	}
}
