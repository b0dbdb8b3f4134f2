using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Prirevo.AdminUtil;
using Prirevo.DataUtil;
using Prirevo.ProjectUtil;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using Xunit;
using Project = Prirevo.ProjectUtil.Project;

namespace Quamelor.Tests
{
	public class ProjectTests
	{
		/// <summary>
		/// Turns ids into plain longs, in order, so Assert.Equal compares values element by
		/// element.
		/// </summary>
		static long[] Longs(IEnumerable<Id<ProjectId>> ids)
		{
			return ids.Select(id => (long)id).ToArray();
		}

		[Fact]
		public void IndexRefreshFillsTheOwnedGroupLeaderAndDiscoveredLists()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				string cache = PathsLocal.GetCACHE();
				// Both singletons are set up on the same cache folder before the sync, and the
				// assertions below read the metadata and index files back from that folder.
				ProjectCache.Instance.SetUp(cache);
				ProjectIndex index = ProjectIndex.Instance;
				index.SetUp(cache);
				Backend.Run(index.SyncIndex());

				Assert.Equal(new long[] { 1 }, Longs(index.GetOwnedProjects()));
				Assert.Equal(new long[] { 2 }, Longs(index.GetGroupProjects(new Id<GroupId>(2))));
				Assert.Equal(new long[] { 2 }, Longs(index.GetLeaderRequestProjects()));
				// Bahnhofplatz (3) has no active subscription and another owner.
				Assert.Equal(new long[] { 1, 2 }, Longs(index.GetDiscoveredProjects()));
				Assert.Equal("Altstadthof", ProjectMetadata.LoadFromCache(new Id<ProjectId>(2), cache).GetName());
				// The index is also written into the cache, and its first owned id reads back as
				// "1".
				Assert.Equal("1", (string)JSONNode.LoadFromFile(cache + CachePath.GetProjectsIndex_Full())["OwnedProjects"][0]);
			}
		}

		/// <summary>The server paths of the files in a listing that a full sync takes, below a folder.</summary>
		static IEnumerable<string> SyncedFiles(JSONNode listing, string folder)
		{
			for (int i = 0; i < listing.Count; i++)
			{
				// The same filter a full sync applies (both flags true). An excluded folder drops
				// its whole subtree.
				if (!Data.CheckFileIsIncluded(listing[i], true, true))
				{
					continue;
				}
				string path = folder + "/" + (string)listing[i]["name"];
				// A "d" entry recurses with its own path as the new folder, so the folder "Img"
				// under ".../Live" yields ".../Live/Img/name". Any other entry yields its own
				// path.
				IEnumerable<string> files = (string)listing[i]["type"] == "d" ? SyncedFiles(listing[i]["children"], path) : new[] { path };
				foreach (string file in files)
				{
					yield return file;
				}
			}
		}

		[Fact]
		public void MetadataImagesAndTheLiveFilesSyncToTheCache()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				string cache = PathsLocal.GetCACHE();
				ProjectCache.Instance.SetUp(cache);
				Id<ProjectId> seeblick = new Id<ProjectId>(1);
				Backend.Run(ProjectCache.Instance.SyncMetaData(seeblick));
				Assert.Equal("Seeblick", ProjectMetadata.LoadFromCache(seeblick, cache).GetName());
				Assert.True(File.Exists(cache + "/Projects/1/AN/Img/Ansicht.jpg"));

				// Uploading first gives the sync a file to fetch now and to remove later.
				Backend.Answer(callback => Data.UploadFile("/Projects/1/AR/Live/Notiz.txt", Encoding.UTF8.GetBytes("v1"), callback));
				Backend.Run(ProjectCache.Instance.Load(ProjectDownloadState.Default, seeblick, ProjectVersionType.Live));
				// The listing uses the same version and project as the sync, so the expected set
				// matches what the server offered.
				JSONNode listing = JSONNode.Parse(Backend.Answer(callback => Project.FindFiles(callback, ProjectVersionType.Live, "", "1", true)));
				List<string> files = SyncedFiles(listing, "/Projects/1/AR/Live").ToList();
				Assert.Contains("/Projects/1/AR/Live/ProjectThumb.jpg", files);
				Assert.All(files, file => Assert.True(File.Exists(cache + file), file));
				Assert.Equal("v1", File.ReadAllText(cache + "/Projects/1/AR/Live/Notiz.txt"));

				// A file gone from the server goes from the cache at the next sync.
				Backend.Answer(callback => Project.DeleteFile("/Notiz.txt", "1", ProjectVersionType.Live, callback));
				// This second sync is what deletes the file. The thumbnail staying shows that only
				// the deleted file goes.
				Backend.Run(ProjectCache.Instance.Load(ProjectDownloadState.Default, seeblick, ProjectVersionType.Live));
				Assert.False(File.Exists(cache + "/Projects/1/AR/Live/Notiz.txt"));
				Assert.True(File.Exists(cache + "/Projects/1/AR/Live/ProjectThumb.jpg"));
			}
		}

		[Fact]
		public void ErrorsReachTheCallbackButMissingUploadsAndSuccessFalseDoNot()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				// The failed request still reaches the callback, as a report carrying the response
				// code.
				JSONNode report = JSONNode.Parse(Backend.Answer(callback => Lifecycle.StartUpdate(99, callback)));
				Assert.Equal("Callback", (string)report["DebugWebRequest"]);
				Assert.Equal(404, report["www.responseCode"].AsInt);
				Assert.Equal(404, JSONNode.Parse(Backend.Answer(callback => Project.FindFiles(callback, ProjectVersionType.Live, "/Pano", "1")))["www.responseCode"].AsInt);

				// A 404 of the upload area is passed over without a word.
				Assert.Null(Backend.Answer(callback => Upload.FindFiles("99", callback)));
				Assert.Null(Backend.Answer(callback => Data.DeleteFile(UploadPath.GetProject("99") + "/upload.ready", callback)));

				// "success": false counts as failure.
				Assert.Null(Backend.Answer(callback => Project.GetProjectMetadata(callback, 99)));
				// The same failure gives an empty string here, not null.
				Assert.Equal("", Backend.Answer(callback => Project.DownloadProjectMetadata(new Id<ProjectId>(99), PathsLocal.GetCACHE(), callback)));
			}
		}
	}
}
