using System.IO;
using System.IO.Compression;
using System.Linq;
using Prirevo.AdminUtil;
using Prirevo.GroupUtil;
using Prirevo.MicrositeUtil;
using Prirevo.ProjectUtil;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using Xunit;
using Project = Prirevo.ProjectUtil.Project;

namespace Quamelor.Tests
{
	public class CollaborationTests
	{
		static ProjectMetadata Metadata(long id)
		{
			return new ProjectMetadata(Backend.Answer(callback => Project.GetProjectMetadata(callback, id)));
		}

		static ShareRequestData Request(string answer)
		{
			return new ShareRequestData(JSONNode.Parse(answer));
		}

		static GroupData[] Groups(string answer)
		{
			return JSONDataAccessor.JSONNodeToArray<GroupData>(JSONNode.Parse(answer)["data"]);
		}

		[Fact]
		public void ShareRequestsAreListedAnsweredCreatedAndAborted()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				JSONNode mine = JSONNode.Parse(Backend.Answer(callback => ProjectSharing.GetRequestsForLeader(3, callback)));
				ShareRequestData request = new ShareRequestData(mine[0]);
				Assert.Equal(1, mine.Count);
				Assert.Equal(ShareRequestStatus.PENDING, request.GetStatus());
				Assert.Equal("Projekt: Bahnhofplatz\nGruppe: Planungsteam Seeblick", request.GetDescription());

				Assert.Equal(ShareRequestStatus.ACCEPTED, Request(Backend.Answer(callback => ProjectSharing.AnswerRequest(request.GetId(), true, callback))).GetStatus());
				JSONNode shared = JSONNode.Parse(Backend.Answer(callback => Project.FindProjects(callback, -1, new long[] { 2 })))["data"];
				Assert.Equal(new[] { "Altstadthof", "Bahnhofplatz" }, Enumerable.Range(0, shared.Count).Select(i => (string)shared[i]["name"]));

				ShareRequestData byId = Request(Backend.Answer(callback => ProjectSharing.CreateRequestById(2, 1, callback)));
				Assert.Equal(ShareRequestStatus.REJECTED, Request(Backend.Answer(callback => ProjectSharing.AnswerRequest(byId.GetId(), false, callback))).GetStatus());
				ShareRequestData byName = Request(Backend.Answer(callback => ProjectSharing.TryCreateRequestByName("public", 3, callback)));
				Assert.Equal(new Id<GroupId>(1), byName.GetGroup().GetId());
				Backend.Answer(callback => ProjectSharing.AbortRequest(byName.GetId(), callback));
				Assert.Equal(1, JSONNode.Parse(Backend.Answer(callback => ProjectSharing.GetRequestsForProject(3, callback))).Count);
				Assert.Equal(404, JSONNode.Parse(Backend.Answer(callback => ProjectSharing.TryCreateRequestByName("Niemand", 3, callback)))["www.responseCode"].AsInt);
			}
		}

		[Fact]
		public void LifecycleCallsTakeAnUpdateThroughApproval()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				Backend.Answer(callback => Lifecycle.StartUpdate(1, callback));
				Assert.Equal("UPDATE", Metadata(1).GetLifecycleStatusString());
				Backend.Answer(callback => Lifecycle.SubmitUpdate(1, new long[] { 2 }, false, callback));
				Assert.True(Metadata(1).GetHasVersion_Approval());

				JSONNode approvals = JSONNode.Parse(Backend.Answer(callback => Lifecycle.GetApprovalRequestsForProject(1, callback)));
				ApprovalShareRequestData approval = new ApprovalShareRequestData(approvals[0]);
				Assert.Equal(1, approvals.Count);
				Assert.Equal(ShareRequestStatus.PENDING, approval.GetStatus());
				Assert.Equal(2, JSONNode.Parse(Backend.Answer(callback => Lifecycle.GetApprovalRequestsForLeader(3, callback))).Count);
				Backend.Answer(callback => Lifecycle.AnswerApprovalRequest(approval.GetId(), true, callback));
				Assert.Equal(ProjectLifecycleStatus.APPROVED, Metadata(1).GetLifecycleStatus());
				Backend.Answer(callback => Lifecycle.ApplyApprovedUpdate(1, callback));
				Assert.Equal(ProjectLifecycleStatus.RELEASED, Metadata(1).GetLifecycleStatus());

				// A rejected approval keeps the project waiting until it is aborted; an update is reset.
				Backend.Answer(callback => Lifecycle.SubmitUpdate(1, new long[] { 1, 2 }, true, callback));
				JSONNode second = JSONNode.Parse(Backend.Answer(callback => Lifecycle.GetApprovalRequestsForGroup(2, callback)));
				Backend.Answer(callback => Lifecycle.AnswerApprovalRequest(second[1]["id"].AsLong, false, callback));
				Assert.Equal(ProjectLifecycleStatus.APPROVAL, Metadata(1).GetLifecycleStatus());
				Backend.Answer(callback => Lifecycle.AbortApproval(1, callback));
				Assert.Equal("UPDATE", Metadata(1).GetLifecycleStatusString());
				Assert.Equal(0, JSONNode.Parse(Backend.Answer(callback => Lifecycle.GetApprovalRequestsForProject(1, callback))).Count);
				Backend.Answer(callback => Lifecycle.ResetUpdate(1, callback));
				Assert.Equal(ProjectLifecycleStatus.RELEASED, Metadata(1).GetLifecycleStatus());
				Backend.Answer(callback => Lifecycle.ForceUpdate(2, callback));
				Assert.Equal(ProjectLifecycleStatus.RELEASED, Metadata(2).GetLifecycleStatus());
			}
		}

		[Fact]
		public void GroupsAreFoundAndChangedAndJoinRequestsAnswered()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				GroupData team = Groups(Backend.Answer(callback => Group.FindGroups(callback, "", 3))).Single();
				Assert.Equal("Planungsteam Seeblick", team.GetName());
				Assert.Equal("Anna Berg", team.GetLeader().GetName());
				Assert.Equal(new[] { "Altstadthof" }, team.GetProjects().Select(p => p.GetName()));
				Assert.Equal(new[] { "Planungsteam Seeblick" }, Groups(Backend.Answer(callback => Group.FindGroups(callback, pendingJoinRequestAccountId: 1))).Select(g => g.GetName()));

				JSONNode joins = Backend.Json(Backend.Send(JoinRequests.GetRequests(JoinRequests.RequestOwner.leader, 3)));
				Backend.Send(JoinRequests.AcceptRequest(joins[0]["id"].AsLong));
				Assert.Contains(new Id<GroupId>(2), Groups(Backend.Answer(callback => Group.FindGroups(callback, memberId: 1))).Select(g => g.GetId()));
				long own = Backend.Json(Backend.Send(JoinRequests.CreateRequest("{\"groupId\":2,\"accountId\":2}")))["id"].AsLong;
				Assert.Equal("REJECTED", (string)Backend.Json(Backend.Send(JoinRequests.RejectRequest(own)))["status"]);
				Backend.Send(JoinRequests.DeleteGroup(own.ToString()));
				Assert.Equal(0, Backend.Json(Backend.Send(JoinRequests.GetRequests(JoinRequests.RequestOwner.account, 2))).Count);

				Backend.Answer(callback => Group.RemoveProject(2, 2, callback));
				Assert.Empty(Groups(Backend.Answer(callback => Group.FindGroups(callback, "", 3))).Single().GetProjects());

				long created = Backend.Json(Backend.Send(GroupRequests.CreateGroup("{\"name\":\"Bauherrschaft\",\"description\":\"Eigentümer\"}")))["id"].AsLong;
				Backend.Send(GroupRequests.AddMemberByEmail(created, "{\"email\":\"" + Backend.Admin + "\"}"));
				Backend.Send(GroupRequests.AddProject(created, "{\"id\":1}"));
				Backend.Send(GroupRequests.SetLeader(created, "{\"id\":1}"));
				Assert.Equal(2, Backend.Json(Backend.Send(GroupRequests.GetMembers(created))).Count);
				GroupData bauherrschaft = new GroupData(Backend.Json(Backend.Send(GroupRequests.EditGroup(created, "{\"name\":\"Bauherren\"}"))));
				Assert.Equal("Bauherren", bauherrschaft.GetName());
				Assert.Equal("Ada Admin", bauherrschaft.GetLeader().GetName());
				Assert.Equal("Seeblick", bauherrschaft.GetProjects().Single().GetName());
				Backend.Send(GroupRequests.DeleteGroup(created.ToString()));
				Assert.Equal(404, Backend.Send(GroupRequests.GetGroup(created)).responseCode);
			}
		}

		[Fact]
		public void MicrositesAreCreatedAndUploadedAsFolderOrZip()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				Id<ProjectId> seeblick = new Id<ProjectId>(1);
				CallbackData<MicrositeMetadata> created = new CallbackData<MicrositeMetadata>();
				Backend.Run(Microsite.CreateMicrosite("Showroom", MicrositeType.virtualShowroom, Backend.Anna, seeblick, created.SetData));
				MicrositeMetadata showroom = created.GetData();
				Assert.Equal("Showroom", showroom.micrositeName);

				string root = Path.Combine(Application.DataRoot, "Microsite");
				string web = ProjectPath.GetProjectMicrositeWeb(seeblick, showroom.Id);
				Directory.CreateDirectory(root + web);
				File.WriteAllText(root + web + "/index.html", "<html></html>");
				Backend.Run(Microsite.UploadMicrosite(showroom, seeblick, root));
				Assert.Equal(new[] { "index.html" }, Backend.Names(Backend.Answer(callback => Data.FindFiles(web, false, callback))));

				string zip = Path.Combine(Application.DataRoot, "Grundrisse.zip");
				using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
				{
					using (StreamWriter writer = new StreamWriter(archive.CreateEntry("plan/index.html").Open()))
					{
						writer.Write("<html></html>");
					}
				}
				CallbackData<MicrositeMetadata> zipped = new CallbackData<MicrositeMetadata>();
				Backend.Run(Microsite.UploadMicrosite_Zip("Grundrisse 2", MicrositeType.floorPlanner, Backend.Anna, seeblick, zip, zipped.SetData));
				Assert.True(zipped.GetHasData());
				Assert.Equal(new[] { "index.html" }, Backend.Names(Backend.Answer(callback => Data.FindFiles(ProjectPath.GetProjectMicrositeWeb(seeblick, zipped.GetData().Id) + "/plan", false, callback))));

				Assert.Equal(2, Backend.Json(Backend.Send(MicrositeRequests.ListRequest(1, MicrositeType.floorPlanner)))["data"].Count);
				Assert.Equal("Grundrisse 3", (string)Backend.Json(Backend.Send(MicrositeRequests.EditRequest(zipped.GetData().Id, "{\"name\":\"Grundrisse 3\"}")))["data"]["name"]);
				Backend.Send(MicrositeRequests.DeleteRequest(zipped.GetData().Id));
				Assert.Equal(1, Backend.Json(Backend.Send(MicrositeRequests.ListRequest(1, MicrositeType.floorPlanner)))["data"].Count);
			}
		}
	}
}
