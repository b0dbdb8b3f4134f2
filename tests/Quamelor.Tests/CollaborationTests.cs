using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json.Nodes;
using Prirevo.AdminUtil;
using Prirevo.GroupUtil;
using Prirevo.MicrositeUtil;
using Prirevo.ProjectUtil;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.UI;
using Quamelor.MilaLin.Lifecycle;
using Quamelor.MilaLin.UI.Edit;
using StandIn.Server;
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
			// Group lists come back as an object whose data field holds the array.
			return JSONDataAccessor.JSONNodeToArray<GroupData>(JSONNode.Parse(answer)["data"]);
		}

		//  THE PROGRAM'S OWN SCENE

		/// <summary>
		/// The program's start with a saved login (not the first start); the server's records can
		/// be changed before it.
		/// </summary>
		internal static (AppScene, Store) StartAs(string user, string password, Action<Store> change = null)
		{
			Store store = null;
			AppScene app = WorldTests.LoggedIn(user, password, () =>
			{
				// Backend.Start resets the server to its seed and gives its Store, so change edits
				// the records the program will load; store is set only when this callback runs.
				store = Backend.Start().Store;
				change?.Invoke(store);
			});
			return (app, store);
		}

		/// <summary>Runs the commands and the frames until no loading screen is open; returns the tree.</summary>
		static string Settle(AppScene app, params string[] commands)
		{
			app.Console(commands);
			// Frames run until every loading screen has closed, for up to 30 seconds, before the
			// tree is printed.
			Assert.True(EngineLoop.RunUntil(() => BaseLoadingScreen.Instance.GetScreenCount() == 0, 30f));
			return app.Console("tree");
		}

		/// <summary>Views the first request's project (3) once its entry has synced it and its pin is set up.</summary>
		static void ViewProject(AppScene app, string entry)
		{
			// The View button is clicked only once the pin of project 3 exists and no loading
			// screen is open.
			Assert.True(EngineLoop.RunUntil(() => Quamelor.MilaLin.World.FreeRoamManager.Instance.GetPin(new Id<ProjectId>(3)) != null && BaseLoadingScreen.Instance.GetScreenCount() == 0, 30f));
			app.Console("click " + entry + "View");
		}

		/// <summary>Shows the info of one of the account's projects from the project list.</summary>
		internal static string OpenInfo(AppScene app, string project)
		{
			// Each wait 1 lets the list, and then the info, fill before the next step.
			return app.Console("click Projekte", "click Eigene Projekte", "wait 1", "click " + project, "wait 1", "tree");
		}

		/// <summary>Enters a project's update through the link of its info, until it is loaded.</summary>
		static void EnterUpdate(AppScene app, string project)
		{
			OpenInfo(app, project);
			app.Console("click Update prüfen");
			// Clicking Update prüfen enters the project; frames run until it is focused and
			// loaded.
			Assert.True(EngineLoop.RunUntil(() => ProjectFocus.Instance.GetHasFocussedProject() && BaseLoadingScreen.Instance.GetScreenCount() == 0, 30f));
		}

		/// <summary>Runs frames until the project has the status on the server.</summary>
		static void AwaitStatus(Store store, long project, string status)
		{
			// The failure message shows the status the server holds. Once the status is reached,
			// half a second more of frames runs, so the client can act on the change before the
			// next assertion.
			Assert.True(EngineLoop.RunUntil(() => Store.Text(store.Find("projects", project)["status"]) == status, 10f), "status " + Store.Text(store.Find("projects", project)["status"]));
			EngineLoop.RunFor(0.5f);
		}

		static JsonObject[] Approvals(Store store, long project)
		{
			// All of a project's approval requests, read from the server's store.
			return store.Table("approvalrequests").Where(r => Store.Long(r["projectId"]) == project).ToArray();
		}

		// F1: the group leader's share and approval requests, opened from the message after the
		// start: viewing one enters the project, accepting shares it with the group, rejecting the
		// last one closes the window and clears the message. On a later start with the same data
		// folder the request's project is viewed again. The admin answers the public group's
		// request, listed once, and it leaves the window.
		[Fact]
		public void LeaderViewsAcceptsAndRejectsRequestsInTheSharingWindow()
		{
			// The path of the first response entry; the test appends the names of its buttons
			// (View, Accept, ThumbsDown).
			const string entry = "SharingResponseWindow/Panel/ResponseParent/SharingResponseEntry(Clone)/";
			const string open = "click MessageWindow/Panel/MessageEntryParent/MessageEntry(Clone)";
			(AppScene app, Store store) = StartAs(Backend.Anna, Backend.AnnaPassword);
			// Kept so the second start can point its fresh scene back at this data folder.
			string dataRoot = Application.DataRoot;
			using (app)
			{
				string shown = Settle(app, open, "click Anfragen ansehen");
				// The tree prints a description's line break as a backslash and n; the seed gives
				// Anna one share request and one approval request.
				Assert.Contains("Title  \"Projekt aufnehmen\"\n        Description  \"Projekt: Bahnhofplatz\\nGruppe: Planungsteam Seeblick\"", shown);
				Assert.Contains("Title  \"Projekt aktualisieren\"\n        Description  \"Projekt: Altstadthof\\nGruppe: Planungsteam Seeblick\"", shown);

				ViewProject(app, entry);
				// Viewing closes the sharing window and focuses project 3 in its live version.
				Assert.True(EngineLoop.RunUntil(() => ProjectFocus.Instance.GetHasFocussedProject() && !SharingResponseWindow.WorldReference.Panel.activeSelf, 30f));
				Assert.Equal(new Id<ProjectId>(3), ProjectFocus.Instance.GetFocussedProjectId());
				Assert.Equal(ProjectVersionType.Live, ProjectFocus.Instance.GetFocussedProjectMetadata().Version);

				// The window is opened again, since viewing closed it.
				Settle(app, "click Anfragen ansehen");
				shown = Settle(app, "click " + entry + "Accept");
				Assert.Equal("ACCEPTED", Store.Text(store.Find("sharerequests", 1)["status"]));
				// Accepting marks share request 1 and adds project 3 to group 2's project ids;
				// only the approval request stays listed.
				Assert.True(Store.HasId(store.Find("groups", 2)["projectIds"], 3));
				Assert.DoesNotContain("Projekt aufnehmen", shown);
				Assert.Contains("Projekt aktualisieren", shown);

				// Rejecting the last entry marks approval request 1, closes the window and clears
				// the messages.
				shown = Settle(app, "click " + entry + "ThumbsDown");
				Assert.Equal("REJECTED", Store.Text(store.Find("approvalrequests", 1)["status"]));
				Assert.False(SharingResponseWindow.WorldReference.Panel.activeSelf);
				Assert.False(MessageWindow.Instance.GetHasAnyMessages());
				Assert.DoesNotContain("MessageEntry(Clone)", shown);
			}
			// The new scene's Backend.Start resets the server, so the requests are pending again;
			// the saved data folder is restored before the scene is built.
			using (app = new AppScene(() => Application.DataRoot = dataRoot))
			{
				Settle(app, open, "click Anfragen ansehen");
				ViewProject(app, entry);
				Assert.True(EngineLoop.RunUntil(() => ProjectFocus.Instance.GetHasFocussedProject(), 30f), string.Join("\n", app.Log));
				Assert.Equal(new Id<ProjectId>(3), ProjectFocus.Instance.GetFocussedProjectId());
			}
			(app, store) = StartAs(Backend.Admin, Backend.AdminPassword);
			using (app)
			{
				string shown = Settle(app, open, "click Anfragen ansehen");
				// Splitting on the description and skipping the first piece leaves one piece per
				// listing, so Single asserts that it is listed once.
				Assert.Single(shown.Split("Projekt: Altstadthof\\nGruppe: Public").Skip(1));
				shown = Settle(app, "click " + entry + "Accept");
				// The admin's accept marks share request 2, the public group's, and the entry
				// leaves the window.
				Assert.Equal("ACCEPTED", Store.Text(store.Find("sharerequests", 2)["status"]));
				Assert.DoesNotContain("Gruppe: Public", shown);
			}
		}

		// F2: the owner submits the update to the approvers chosen (not the public, no automatic
		// release); the admin resets an update, and submits one that needs no approval: it is
		// released at once.
		[Fact]
		public void UpdatesAreSubmittedForApprovalOrReleasedAndReset()
		{
			(AppScene app, Store store) = StartAs(Backend.Anna, Backend.AnnaPassword, seed =>
			{
				// Project 1 is put in UPDATE and added to group 2, which then gets the approval
				// request.
				seed.Find("projects", 1)["status"] = "UPDATE";
				Store.SetId(seed.Find("groups", 2), "projectIds", 1, true);
			});
			using (app)
			{
				EnterUpdate(app, "Seeblick");
				string shown = app.Console("click weiter", "tree");
				Assert.Contains("Title  \"Update einreichen\"", shown);
				// Anna is offered no reset; the admin's run below uses it.
				Assert.DoesNotContain("Update zurücksetzen", shown);
				shown = app.Console("click weiter", "click Bewilliger wählen", "tree");
				Assert.Contains("Label  \"Öffentlich\"", shown);
				// Clicking Öffentlich and the automatic release turns both off, so only group 2
				// gets a request and autoRelease is stored false.
				app.Console("click Öffentlich", "click Update nach Bewilligung automatisch anwenden", "click OK");
				AwaitStatus(store, 1, "APPROVAL");
				Assert.Equal(new[] { 2L }, Approvals(store, 1).Select(r => Store.Long(r["groupId"])));
				Assert.False((bool)store.Find("projects", 1)["autoRelease"]);
				Assert.Contains("Ihr Update wird derzeit von den Gruppen geprüft", app.Console("click Update verwalten", "tree"));
			}

			(app, store) = StartAs(Backend.Admin, Backend.AdminPassword, seed => seed.Find("projects", 2)["status"] = "UPDATE");
			using (app)
			{
				EnterUpdate(app, "Altstadthof");
				// The admin's reset returns the project to RELEASED, both on the server and in the
				// client's lifecycle.
				app.Console("click weiter", "click Update zurücksetzen");
				AwaitStatus(store, 2, "RELEASED");
				Assert.Equal(ProjectLifecycleStatus.RELEASED, ProjectLifecycle.Instance.GetLifecycleState());
			}

			(app, store) = StartAs(Backend.Admin, Backend.AdminPassword, seed => seed.Find("projects", 3)["status"] = "UPDATE");
			using (app)
			{
				EnterUpdate(app, "Bahnhofplatz");
				// For the admin, the second weiter submits without approval: the project is
				// released and no approval request is stored.
				app.Console("click weiter", "click weiter");
				AwaitStatus(store, 3, "RELEASED");
				Assert.Empty(Approvals(store, 3));
			}
		}

		// F3: the owner follows the approval (a group rejected it, its leader can be mailed), aborts
		// it, submits it to all groups again and forces it.
		[Fact]
		public void ApprovalIsFollowedAbortedAndForced()
		{
			(AppScene app, Store store) = StartAs(Backend.Anna, Backend.AnnaPassword, seed =>
			{
				seed.Find("projects", 1)["status"] = "APPROVAL";
				Store.SetId(seed.Find("groups", 2), "projectIds", 1, true);
				// The public group accepted the approval and group 2 rejected it, so the approval
				// is shown as refused.
				seed.Add("approvalrequests", new JsonObject { ["projectId"] = 1L, ["groupId"] = 1L, ["status"] = "ACCEPTED" });
				seed.Add("approvalrequests", new JsonObject { ["projectId"] = 1L, ["groupId"] = 2L, ["status"] = "REJECTED" });
			});
			using (app)
			{
				EnterUpdate(app, "Seeblick");
				string shown = app.Console("click weiter", "wait 1", "tree");
				Assert.Contains("Title  \"Bewilligung verweigert\"", shown);
				// Each group is printed as its status icon followed by its label.
				Assert.Contains("Icon  \"\\uF00C\"\n        Label  \"Public\"", shown);
				Assert.Contains("Icon  \"\\uF165\"\n        Label  \"Planungsteam Seeblick\"", shown);

				// The button shows a contact, here Ada Admin; Kontaktieren opens a mailto link
				// with that address and the subject Auskunft.
				shown = app.Console("click PanelUserFeedback/Content/Right/Button", "tree");
				Assert.Contains("Name: Ada Admin\\nMail: admin@company.example", shown);
				app.Console("click Kontaktieren");
				Assert.StartsWith("mailto:admin@company.example?subject=Auskunft", Application.LastOpenedURL);

				app.Console("click zurück", "click Bewilligung abbrechen", "click bestätigen");
				// Aborting returns the project to UPDATE and deletes its approval requests.
				AwaitStatus(store, 1, "UPDATE");
				Assert.Empty(Approvals(store, 1));

				// The reminder tab reopens the update's steps; sending to all groups stores one
				// request per group.
				app.Console("click ReminderGroup/Spawner/ReminderTab(Clone)", "click weiter", "click allen Gruppen zur Bewilligung senden");
				AwaitStatus(store, 1, "APPROVAL");
				// The ids are sorted so the comparison does not depend on the table's order.
				Assert.Equal(new[] { 1L, 2L }, Approvals(store, 1).Select(r => Store.Long(r["groupId"])).OrderBy(g => g));

				shown = app.Console("click ReminderGroup/Spawner/ReminderTab(Clone)", "wait 1", "tree");
				Assert.Contains("Title  \"Fortschritt Bewilligung\"", shown);
				app.Console("click Update erzwingen", "click bestätigen");
				// Forcing releases the project without waiting for the groups' answers.
				AwaitStatus(store, 1, "RELEASED");
				Assert.Equal(ProjectLifecycleStatus.RELEASED, ProjectLifecycle.Instance.GetLifecycleState());
			}
		}

		// F4: an approved update is applied by its owner: the project is released.
		[Fact]
		public void ApprovedUpdateIsApplied()
		{
			(AppScene app, Store store) = StartAs(Backend.Anna, Backend.AnnaPassword, seed => seed.Find("projects", 1)["status"] = "APPROVED");
			using (app)
			{
				EnterUpdate(app, "Seeblick");
				string shown = app.Console("click weiter", "tree");
				// An approved update goes straight to applying it, with no check step.
				Assert.Contains("Title  \"Update anwenden\"", shown);
				Assert.DoesNotContain("Title  \"Update prüfen\"", shown);
				app.Console("click OK");
				AwaitStatus(store, 1, "RELEASED");
				Assert.Equal(ProjectLifecycleStatus.RELEASED, ProjectLifecycle.Instance.GetLifecycleState());
				// Once the project is released, the tree no longer offers to manage the update.
				Assert.DoesNotContain("Update verwalten", app.Console("tree"));
			}
		}

		// F5: the new message shown after the start is opened again from the messages tab; opening
		// it shows its panel.
		[Fact]
		public void NewMessagesAreShownAfterTheStartAndOpened()
		{
			(AppScene app, Store store) = StartAs(Backend.Anna, Backend.AnnaPassword);
			using (app)
			{
				// The message window is open after the start, since the seed holds unanswered
				// share requests for Anna.
				Assert.True(MessageWindow.Instance.Panel.activeSelf);
				app.Console("click MessageWindow/Panel/Close");
				Assert.False(MessageWindow.Instance.Panel.activeSelf);

				string shown = app.Console("click Nachrichten", "tree");
				// The text ends with a line break, printed escaped.
				Assert.Contains("Text  \"Sie haben neue Nachrichten!\\n\"", shown);
				shown = app.Console("click Nachrichten anzeigen", "tree");
				Assert.Contains("MessageStateIcon  \"\\uF0E0\"\n        Title  \"Sie haben unbeantwortete Teilen-Anfragen\"", shown);

				Assert.False(SharingResponseWindow.WorldReference.Message.activeSelf);
				shown = app.Console("click MessageWindow/Panel/MessageEntryParent/MessageEntry(Clone)", "tree");
				// Opening the entry shows the sharing window's message part, with the button that
				// lists the requests.
				Assert.True(SharingResponseWindow.WorldReference.Message.activeSelf);
				Assert.Contains("Label  \"Anfragen ansehen\"", shown);
			}
		}

		// F7: the admin, and only the admin, edits a project: its update opens in edit mode, with
		// the editor FAQ; leaving edit mode keeps the update open.
		[Fact]
		public void AdminEntersAndLeavesEditModeWithTheEditorFaq()
		{
			(AppScene app, Store store) = StartAs(Backend.Anna, Backend.AnnaPassword);
			using (app)
			{
				string info = OpenInfo(app, "Seeblick");
				Assert.Contains("Label  \"Upload\"", info);
				// Anna's info offers the upload but not editing.
				Assert.DoesNotContain("Editieren", info);
			}

			(app, store) = StartAs(Backend.Admin, Backend.AdminPassword);
			using (app)
			{
				OpenInfo(app, "Bahnhofplatz");
				app.Console("click Editieren");
				// Editieren opens project 3's update with edit mode on.
				Assert.True(EngineLoop.RunUntil(() => ProjectFocus.Instance.GetHasFocussedProject() && BaseLoadingScreen.Instance.GetScreenCount() == 0, 30f));
				Assert.True(EditMode.Instance.GetIsEnabled());
				Assert.Equal(ProjectVersionType.Update, ProjectFocus.Instance.GetFocussedProjectMetadata().Version);
				string shown = app.Console("tree");
				Assert.Contains("Title  \"Bearbeitungs-Modus\"", shown);
				Assert.Contains("Label  \"Editieren beenden\"", shown);
				Assert.DoesNotContain("Projekt verlassen", shown);

				// The FAQ answer is printed as the text of an input field.
				shown = app.Console("click schliessen", "click Editor FAQ", "click Welche Formate werden unterstützt?", "tree");
				Assert.Contains("[InputField \"fbx, jpg, png\"]", shown);

				app.Console("click Editieren beenden", "click abschliessen");
				// The tree is printed each frame until the leave button appears: editing has
				// ended, but the update stays focused.
				Assert.True(EngineLoop.RunUntil(() => ProjectFocus.Instance.GetHasFocussedProject() && app.Console("tree").Contains("Label  \"Projekt verlassen\""), 30f));
				Assert.False(EditMode.Instance.GetIsEnabled());
				Assert.Equal(new Id<ProjectId>(3), ProjectFocus.Instance.GetFocussedProjectId());
			}
		}

		//  THE CLIENT'S CALLS

		[Fact]
		public void ShareRequestsAreListedAnsweredCreatedAndAborted()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				// The leader with id 3 has one pending request, for Bahnhofplatz into Planungsteam
				// Seeblick.
				JSONNode mine = JSONNode.Parse(Backend.Answer(callback => ProjectSharing.GetRequestsForLeader(3, callback)));
				ShareRequestData request = new ShareRequestData(mine[0]);
				Assert.Equal(1, mine.Count);
				Assert.Equal(ShareRequestStatus.PENDING, request.GetStatus());
				Assert.Equal("Projekt: Bahnhofplatz\nGruppe: Planungsteam Seeblick", request.GetDescription());

				Assert.Equal(ShareRequestStatus.ACCEPTED, Request(Backend.Answer(callback => ProjectSharing.AnswerRequest(request.GetId(), true, callback))).GetStatus());
				JSONNode shared = JSONNode.Parse(Backend.Answer(callback => Project.FindProjects(callback, -1, new long[] { 2 })))["data"];
				// Accepting adds Bahnhofplatz to group 2, which already held Altstadthof.
				Assert.Equal(new[] { "Altstadthof", "Bahnhofplatz" }, Enumerable.Range(0, shared.Count).Select(i => (string)shared[i]["name"]));

				ShareRequestData byId = Request(Backend.Answer(callback => ProjectSharing.CreateRequestById(2, 1, callback)));
				Assert.Equal(ShareRequestStatus.REJECTED, Request(Backend.Answer(callback => ProjectSharing.AnswerRequest(byId.GetId(), false, callback))).GetStatus());
				// The lower-case name finds the group with id 1.
				ShareRequestData byName = Request(Backend.Answer(callback => ProjectSharing.TryCreateRequestByName("public", 3, callback)));
				Assert.Equal(new Id<GroupId>(1), byName.GetGroup().GetId());
				Backend.Answer(callback => ProjectSharing.AbortRequest(byName.GetId(), callback));
				// After the abort, one request remains for project 3.
				Assert.Equal(1, JSONNode.Parse(Backend.Answer(callback => ProjectSharing.GetRequestsForProject(3, callback))).Count);
				// An unknown name gives the callback an object holding the request's response
				// code, 404, instead of a request.
				Assert.Equal(404, JSONNode.Parse(Backend.Answer(callback => ProjectSharing.TryCreateRequestByName("Niemand", 3, callback)))["www.responseCode"].AsInt);
			}
		}

		[Fact]
		public void GroupsAreFoundAndChangedAndJoinRequestsAnswered()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				// With the third argument 3, the search finds exactly Planungsteam Seeblick, led
				// by Anna and holding Altstadthof.
				GroupData team = Groups(Backend.Answer(callback => Group.FindGroups(callback, "", 3))).Single();
				Assert.Equal("Planungsteam Seeblick", team.GetName());
				Assert.Equal("Anna Berg", team.GetLeader().GetName());
				Assert.Equal(new[] { "Altstadthof" }, team.GetProjects().Select(p => p.GetName()));
				Assert.Equal(new[] { "Planungsteam Seeblick" }, Groups(Backend.Answer(callback => Group.FindGroups(callback, pendingJoinRequestAccountId: 1))).Select(g => g.GetName()));

				JSONNode joins = Backend.Json(Backend.Send(JoinRequests.GetRequests(JoinRequests.RequestOwner.leader, 3)));
				// Accepting the leader's first join request makes account 1 a member of group 2.
				Backend.Send(JoinRequests.AcceptRequest(joins[0]["id"].AsLong));
				Assert.Contains(new Id<GroupId>(2), Groups(Backend.Answer(callback => Group.FindGroups(callback, memberId: 1))).Select(g => g.GetId()));
				long own = Backend.Json(Backend.Send(JoinRequests.CreateRequest("{\"groupId\":2,\"accountId\":2}")))["id"].AsLong;
				Assert.Equal("REJECTED", (string)Backend.Json(Backend.Send(JoinRequests.RejectRequest(own)))["status"]);
				// The request is removed with JoinRequests.DeleteGroup, after which account 2 has
				// no join requests.
				Backend.Send(JoinRequests.DeleteGroup(own.ToString()));
				Assert.Equal(0, Backend.Json(Backend.Send(JoinRequests.GetRequests(JoinRequests.RequestOwner.account, 2))).Count);

				Backend.Answer(callback => Group.RemoveProject(2, 2, callback));
				// Removing project 2 leaves the team with no projects.
				Assert.Empty(Groups(Backend.Answer(callback => Group.FindGroups(callback, "", 3))).Single().GetProjects());

				long created = Backend.Json(Backend.Send(GroupRequests.CreateGroup("{\"name\":\"Bauherrschaft\",\"description\":\"Eigentümer\"}")))["id"].AsLong;
				Backend.Send(GroupRequests.AddMemberByEmail(created, "{\"email\":\"" + Backend.Admin + "\"}"));
				Backend.Send(GroupRequests.AddProject(created, "{\"id\":1}"));
				Backend.Send(GroupRequests.SetLeader(created, "{\"id\":1}"));
				// The group has two members after the admin is added by mail.
				Assert.Equal(2, Backend.Json(Backend.Send(GroupRequests.GetMembers(created))).Count);
				GroupData bauherrschaft = new GroupData(Backend.Json(Backend.Send(GroupRequests.EditGroup(created, "{\"name\":\"Bauherren\"}"))));
				Assert.Equal("Bauherren", bauherrschaft.GetName());
				// The leader set to id 1 reads back as Ada Admin, and the project with id 1 as
				// Seeblick.
				Assert.Equal("Ada Admin", bauherrschaft.GetLeader().GetName());
				Assert.Equal("Seeblick", bauherrschaft.GetProjects().Single().GetName());
				Backend.Send(GroupRequests.DeleteGroup(created.ToString()));
				// A deleted group answers 404.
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
				// The callback gets the created microsite's metadata, whose Id names its web
				// folder below.
				Backend.Run(Microsite.CreateMicrosite("Showroom", MicrositeType.virtualShowroom, Backend.Anna, seeblick, created.SetData));
				MicrositeMetadata showroom = created.GetData();
				Assert.Equal("Showroom", showroom.micrositeName);

				string root = Path.Combine(Application.DataRoot, "Microsite");
				// The local folder mirrors, under root, the server path of the microsite's web
				// folder, which UploadMicrosite uploads from.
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
				// The archive's folder plan stays a folder under the microsite's web path.
				Assert.Equal(new[] { "index.html" }, Backend.Names(Backend.Answer(callback => Data.FindFiles(ProjectPath.GetProjectMicrositeWeb(seeblick, zipped.GetData().Id) + "/plan", false, callback))));

				Assert.Equal(2, Backend.Json(Backend.Send(MicrositeRequests.ListRequest(1, MicrositeType.floorPlanner)))["data"].Count);
				Assert.Equal("Grundrisse 3", (string)Backend.Json(Backend.Send(MicrositeRequests.EditRequest(zipped.GetData().Id, "{\"name\":\"Grundrisse 3\"}")))["data"]["name"]);
				Backend.Send(MicrositeRequests.DeleteRequest(zipped.GetData().Id));
				// Deleting the zipped microsite drops the floor planners listed for project 1 from
				// two to one.
				Assert.Equal(1, Backend.Json(Backend.Send(MicrositeRequests.ListRequest(1, MicrositeType.floorPlanner)))["data"].Count);
			}
		}
	}
}
