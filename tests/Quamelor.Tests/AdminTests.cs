/*
 * Tests the admin and data calls that move whole folders: the server's backup and restore, the
 * admin's project edits, the bundler's upload, download and delete jobs, and a feature download
 * that depends on the index's version. Coroutines run through Backend.Run, while Finish polls the
 * bundler's jobs each frame until they report.
 */
using System.IO;
using System.Linq;
using System.Text;
using Prirevo;
using Prirevo.ProjectUtil;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using Xunit;
using Project = Prirevo.ProjectUtil.Project;

namespace Quamelor.Tests
{
	public class AdminTests
	{
		static JSONNode Projects()
		{
			// Each call asks the server again, so the id list built from it sends one request per
			// project plus one for the count.
			return JSONNode.Parse(Backend.Answer(callback => Project.FindProjects(callback)))["data"];
		}

		[Fact]
		public void AdminBacksUpChangesProjectsAndRestoreWipesTheServer()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn(Backend.Admin, Backend.AdminPassword);
				Assert.True(Prirevo.AccountUtil.Account.GetLoggedInAccountDetails().GetIsAdmin(true));
				string backup = Path.Combine(Application.DataRoot, "Backup");
				Backend.Run(Prirevo.AdminUtil.Database.Backup(backup));
				Assert.Equal(3, JSONNode.LoadFromFile(backup + "/ProjectIndex.json")["data"].Count);
				Assert.True(File.Exists(backup + "/Resources/AR/FeatureIndex.json"));
				Assert.True(File.Exists(backup + "/Projects/1/AR/Live/ProjectThumb.jpg"));

				// Project 7 is created, renamed with its tags replaced, and given account 3 as
				// owner; the metadata read back shows all three changes.
				Backend.Run(Prirevo.AdminUtil.Project.CreateProject("7", "Neubau", new[] { "Schule", "Sport" }));
				Backend.Run(Prirevo.AdminUtil.Project.EditProject("7", "Schulhaus", new[] { "Schule" }));
				Backend.Run(Prirevo.AdminUtil.Project.SetProjectOwner(7, 3));
				ProjectMetadata schulhaus = new ProjectMetadata(Backend.Answer(callback => Project.GetProjectMetadata(callback, 7)));
				Assert.Equal("Schulhaus", schulhaus.GetName());
				Assert.Equal(new[] { "Schule" }, schulhaus.GetTags());
				Assert.Equal(3L, (long)schulhaus.GetOwnerId());
				Backend.Run(Prirevo.AdminUtil.Project.DeleteProject("2"));
				Assert.Equal(new[] { 1L, 3L, 7L }, Enumerable.Range(0, Projects().Count).Select(i => Projects()[i]["id"].AsLong));

				// Restoring from the backup leaves the server with no projects listed.
				Backend.Run(Prirevo.AdminUtil.Database.Restore(backup, null, progress => { }));
				Assert.Equal(0, Projects().Count);
			}
		}

		/// <summary>Runs the bundler's job to its end, as its caller polls it each frame.</summary>
		static string Finish(CallbackData<string> done)
		{
			// Check runs first on each frame, and done is read only once Check returns true; both
			// must hold within 20 seconds.
			Assert.True(EngineLoop.RunUntil(() => Bundler.Check(Time.deltaTime) && done.GetHasData(), 20f));
			return done.GetData();
		}

		[Fact]
		public void BundlerRoutinesUploadDownloadAndDelete()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				string local = Directory.CreateDirectory(Path.Combine(Application.DataRoot, "Bundler")).FullName;
				CallbackData<string> done = new CallbackData<string>();
				// The returned server path joins the upload folder, the project id and the file
				// name: "/upload.ready" for project "1" gives "/Upload/AR/1/upload.ready".
				Assert.Equal("/Upload/AR/1/upload.ready", Bundler.UploadFileToUpload("/upload.ready", "1", Encoding.UTF8.GetBytes("{}"), done.SetData));
				Assert.Equal("", Bundler.Wait());
				Finish(done);

				// Each routine waits a second after its request before it reports.
				done = new CallbackData<string>();
				// Downloads the project's upload folder into local, so the file uploaded before
				// arrives with its content.
				Assert.Equal("/Upload/AR/1", Bundler.DownloadDirectory(local, "1", done.SetData));
				Finish(done);
				Assert.Equal("{}", File.ReadAllText(local + "/upload.ready"));

				done = new CallbackData<string>();
				Bundler.DeleteProject("1", done.SetData);
				Finish(done);
				// After the delete the file search's callback gets no text, so Answer gives null.
				Assert.Null(Backend.Answer(callback => Prirevo.DataUtil.Upload.FindFiles("1", callback)));
			}
		}

		[Fact]
		public void FeatureIndexAndBundleAreDownloadedWhenTheVersionIsNew()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				string root = PathsLocal.GetCACHE();
				string bundle = root + ResourcePath.GetFeatureBundle();
				// With an empty cache, both the index (version 3) and the bundle are fetched.
				Backend.Run(Prirevo.DataUtil.Resources.DownloadFeatures(root, null, true));
				Assert.Equal(3, JSONNode.LoadFromFile(root + ResourcePath.GetFeatureIndex())["Version"].AsInt);
				Assert.True(Core.CheckBytesForBundle(File.ReadAllBytes(bundle)));

				File.Delete(bundle);
				Backend.Run(Prirevo.DataUtil.Resources.DownloadFeatures(root, null, true));
				// The cached index already has the server's version, so the deleted bundle is not
				// fetched again.
				Assert.False(File.Exists(bundle));

				string newer = Path.Combine(Application.DataRoot, "FeatureIndex.json");
				File.WriteAllText(newer, "{\"Version\": 4}");
				Backend.Run(Prirevo.DataUtil.Resources.UploadFeatureIndex(newer));
				Backend.Run(Prirevo.DataUtil.Resources.DownloadFeatures(root, null, true));
				// The uploaded index has version 4, newer than the cached 3, so the bundle is
				// fetched again.
				Assert.True(File.Exists(bundle));
			}
		}
	}
}
