using System;
using System.IO;
using System.Linq;
using Prirevo.AccountUtil;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.UI;
using Quamelor.MilaLin.Character;
using Quamelor.MilaLin.UI;
using Quamelor.MilaLin.World;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Quamelor.Tests
{
	/// <summary>The region map, the project lists and entering a project, from the program's start.</summary>
	public class WorldTests
	{
		/// <summary>The program started with a saved login of the user (not its first start).</summary>
		public static AppScene LoggedIn(string user, string password, Action beforeStart = null)
		{
			return new AppScene(() =>
			{
				File.WriteAllText(PathsLocal.GetRootQuamelor() + "/setup.done", "");
				PlayerPrefs.SetString(Account.SavedUsernameKey, user);
				PlayerPrefs.SetString(Account.SavedPasswordKey, password);
				beforeStart?.Invoke();
			});
		}

		/// <summary>Logs in through the region map's account panel, until the start's lists have followed.</summary>
		public static void LogIn(AppScene app, string user, string password)
		{
			app.Console("click anmelden", "type E-Mail " + user, "type Passwort " + password, "click ja", "wait 1", "click speichern");
			Assert.True(EngineLoop.RunUntil(() => BaseLoadingScreen.Instance.GetScreenCount() == 0, 10f));
			Assert.Equal(user, Account.GetLoggedInUserMail());
		}

		/// <summary>Opens the project from a list (the owner's) and enters it through its info's link.</summary>
		public static void Enter(AppScene app, string name, string link = "Betreten", string list = "Eigene Projekte")
		{
			app.Console("click Projekte", "click " + list, "click " + name, "wait 0.3", "click " + link);
			Assert.True(EngineLoop.RunUntil(() => ProjectFocus.Instance.GetHasFocussedProject() && ViewerNodeMovement.Instance.GetActiveNodeType() != UiNodeType.World && BaseLoadingScreen.Instance.GetScreenCount() == 0, 30f), "not entered:\n" + string.Join("\n", app.Log));
		}

		static Camera MainCamera()
		{
			return CameraAdmin.Instance.GetMainCamera();
		}

		// B1, B3, B7: after the login the projects tab lists the owned projects and those of the
		// group (the discovered ones are all among them); a project's info shows its facts (a date
		// the server lacks is left out), links and the image from the server; a new project opens
		// the portal. The public user finds the discovered projects under "Alle Projekte" and is
		// sent to the landing page.
		[Fact]
		public void ListsTheIndexShowsAProjectsInfoAndStartsANewProject()
		{
			using (AppScene app = LoggedIn(Backend.Anna, Backend.AnnaPassword, () => Backend.Start().Store.Find("projects", 1).Remove("startDate")))
			{
				string shown = app.Console("click Projekte", "tree");
				Assert.Contains("Label  \"Eigene Projekte\"", shown);
				Assert.Contains("Label  \"Planungsteam Seeblick\"", shown);
				Assert.DoesNotContain("Weitere Projekte", shown);
				Assert.Contains("Label  \"Altstadthof\"", app.Console("click Planungsteam Seeblick", "tree"));

				shown = app.Console("click Eigene Projekte", "click Seeblick", "wait 0.5", "tree");
				Assert.Contains("Title  \"Seeblick\"", shown);
				Assert.Contains("Text  \"Ort: Seestrasse 12, Luzern\"", shown);
				Assert.Contains("Text  \"Investor: Pensionskasse Luzern\"", shown);
				Assert.Contains("Text  \"Fertigstellung: 30.11.2023\"", shown);
				Assert.DoesNotContain("Projektstart", shown);
				Assert.Contains("Label  \"Betreten\"", shown);
				Assert.Contains("Label  \"Update prüfen\"", shown);
				RawImage image = EditorInterface.Instance.InfoPanel.GetComponentsInChildren<RawImage>().Single();
				Assert.Equal(8, image.texture.width);
				Assert.True(File.Exists(PathsLocal.GetCACHE() + "/Projects/1/AN/Img/Ansicht.jpg"));

				app.Console("click https://seeblick.example");
				Assert.Equal("https://seeblick.example", Application.LastOpenedURL);
				app.Console("click Neues Projekt", "wait 0.5");
				Assert.EndsWith("?redirectTo=/intern/projects/new", Application.LastOpenedURL);
			}
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("click Projekte", "click Alle Projekte", "tree");
				Assert.Contains("Label  \"Seeblick\"", shown);
				Assert.Contains("Label  \"Altstadthof\"", shown);
				Assert.DoesNotContain("Bahnhofplatz", shown);
				Assert.DoesNotContain("Eigene Projekte", shown);
				app.Console("click Neues Projekt");
				Assert.Equal("https://product.example/preise/", Application.LastOpenedURL);
			}
		}

		// B2: the search finds a keyword with its project, a project by a part of its name, and
		// nothing for a word that no project has.
		[Fact]
		public void SearchFindsKeywordsProjectsOrNothing()
		{
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("type Projekt suchen wohnen", "wait 0.5", "tree");
				Assert.Contains("Title  \"Wohnen\"", shown);
				Assert.Contains("Title  \"Seeblick\"", shown);
				shown = app.Console("type Projekt suchen stadt", "wait 0.5", "tree");
				Assert.Contains("Title  \"Altstadthof\"", shown);
				Assert.DoesNotContain("Title  \"Seeblick\"", shown);
				Assert.DoesNotContain("SearchResultEntry", app.Console("type Projekt suchen Hafen", "wait 0.5", "tree"));
			}
		}

		// B4: a pin for each project the user may see; entering the world and the project finder
		// close the map, the map button opens it again; a project picked in the list brings the
		// view to it, and a click on the pin beside it shows that project's info.
		[Fact]
		public void RegionMapPinsAndAClickOnAPin()
		{
			using (AppScene app = LoggedIn(Backend.Anna, Backend.AnnaPassword))
			{
				Assert.NotNull(FreeRoamManager.Instance.GetPin(new Id<ProjectId>(1)));
				Assert.NotNull(FreeRoamManager.Instance.GetPin(new Id<ProjectId>(2)));
				Assert.Null(FreeRoamManager.Instance.GetPin(new Id<ProjectId>(3)));

				Assert.DoesNotContain("Welt betreten", app.Console("click Welt betreten", "tree"));
				Assert.Contains("Label  \"AB | Berg Archite...\"", app.Console("click Karte", "tree"));
				Assert.DoesNotContain("Welt betreten", app.Console("click RegionMap/Panel/ButtonsLoggedIn/Projects", "tree"));

				app.Console("click Projekte", "click Eigene Projekte", "click Seeblick", "wait 0.5", "click InfoPanel/Content/Close");
				Assert.DoesNotContain("Title  \"Seeblick\"", app.Console("tree"));
				string shown = app.Console("tap 2_Pin/Pin/PinModel/Hit", "wait 0.5", "tree");
				Assert.Contains("Title  \"Altstadthof\"", shown);
				Assert.Contains("Label  \"Bewilligung öffnen\"", shown);
			}
		}

		// B5, C10, G6: after a login through the panel, the project's link enters it: its files
		// come into the cache, it is loaded and focused, the map closes, the view orbits it; the
		// character is switched to flying; leaving returns to the world. The update's link enters
		// that version, after a logout and another login too.
		[Fact]
		public void EntersAProjectThroughItsLinkAndLeavesIt()
		{
			using (AppScene app = new AppScene(() => File.WriteAllText(PathsLocal.GetRootQuamelor() + "/setup.done", "")))
			{
				LogIn(app, Backend.Anna, Backend.AnnaPassword);
				Enter(app, "Seeblick");
				string live = PathsLocal.GetCACHE() + "/Projects/1/AR/Live";
				Assert.True(File.Exists(live + "/ModelData.json"));
				Assert.True(File.Exists(live + "/Linux/model"));
				ProjectInstance project = ProjectFocus.Instance.GetFocussedProject();
				Assert.Equal(ProjectVersionType.Live, project.GetProjectData().Version);
				Assert.Equal(2, project.GetModelControllers().Count);
				Assert.Equal(UiNodeType.Model, ViewerNodeMovement.Instance.GetActiveNodeType());
				Assert.False(RegionMap.Instance.Panel.activeSelf);
				Assert.Equal(CharacterType.Orbit, CharacterAdmin.Instance.GetCurrentCharacterType());
				Assert.Same(CharacterControl.Instance.CharacterOnScreenOrbit.Cam, MainCamera());
				Assert.Contains("Label  \"Projekt verlassen\"", app.Console("tree"));

				app.Console("type Dropdown Fliegen");
				Assert.Equal(CharacterType.Fly, CharacterAdmin.Instance.GetCurrentCharacterType());
				Assert.Same(CharacterControl.Instance.CharacterOnScreenFly.Cam, MainCamera());

				app.Console("click Projekt verlassen", "click bestätigen");
				Assert.True(EngineLoop.RunUntil(() => ViewerNodeMovement.Instance.GetActiveNodeType() == UiNodeType.World && BaseLoadingScreen.Instance.GetScreenCount() == 0, 10f));
				Assert.False(ProjectFocus.Instance.GetHasFocussedProject());
				Assert.Contains("Label  \"Projekte\"", app.Console("tree"));

				Enter(app, "Seeblick", "Update prüfen");
				Assert.Equal(ProjectVersionType.Update, ProjectFocus.Instance.GetFocussedProjectMetadata().Version);

				app.Console("click Projekt verlassen", "click bestätigen", "wait 1", "click Benutzerkonto", "click abmelden", "wait 1", "click speichern", "click Karte");
				Assert.True(Account.GetIsPublicUser());
				LogIn(app, Backend.Anna, Backend.AnnaPassword);
				Enter(app, "Altstadthof", "Bewilligung öffnen", "Planungsteam Seeblick");
				Assert.Equal(ProjectVersionType.Approval, ProjectFocus.Instance.GetFocussedProjectMetadata().Version);
				Assert.False(app.Logged("Exception"));
			}
		}

		// B6: entering a project whose subscription is not active shows the demo notice and the
		// watermark; purchase opens the project's checkout in the portal, the other link the
		// prices. An admin enters such a project without a notice. D7: the approval version of a
		// project under approval tells that the approval runs; its reminder tab shows the success
		// colour of the viewer interface's default style.
		[Fact]
		public void DemoNoticeForAnInactiveSubscriptionButNotForAnAdmin()
		{
			using (AppScene app = LoggedIn(Backend.Anna, Backend.AnnaPassword, () => Backend.Start().Store.Find("projects", 1)["subscriptionStatus"] = "INACTIVE"))
			{
				Enter(app, "Seeblick");
				string shown = app.Console("tree");
				Assert.Contains("Title  \"Demoprojekt\"", shown);
				Assert.Contains("Text  \"\\nSeeblick\\n\"", shown);
				Assert.True(DemoMode.WorldReference.DemoTexture.activeSelf);

				app.Console("click kaufen", "wait 0.5");
				Assert.EndsWith("?redirectTo=/intern/projects/1", Application.LastOpenedURL);
				app.Console("click mehr informationen");
				Assert.Equal("https://product.example/preise/", Application.LastOpenedURL);
				Assert.DoesNotContain("Demoprojekt", app.Console("click OK", "tree"));
			}
			using (AppScene app = LoggedIn(Backend.Admin, Backend.AdminPassword))
			{
				Enter(app, "Bahnhofplatz");
				Assert.DoesNotContain("Demoprojekt", app.Console("tree"));
				Assert.False(DemoMode.WorldReference.GetDemoModeEnabled());

				app.Console("click Projekt verlassen", "click bestätigen");
				Assert.True(EngineLoop.RunUntil(() => ViewerNodeMovement.Instance.GetActiveNodeType() == UiNodeType.World && BaseLoadingScreen.Instance.GetScreenCount() == 0, 10f));
				Enter(app, "Altstadthof", "Bewilligung öffnen");
				Assert.Contains("Title  \"Bewilligung läuft\"", app.Console("tree"));
				Assert.Equal(Color.green, ReminderGroup.Instance.Spawner.GetComponentInChildren<ReminderTab>().StatePanel.color);
			}
		}
	}
}
