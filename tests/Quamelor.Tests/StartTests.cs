using System.Diagnostics;
using System.IO;
using System.Text;
using Prirevo.AccountUtil;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.UI;
using Quamelor.MilaLin;
using Quamelor.MilaLin.World;
using StandIn.Host;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class StartTests
	{
		// A1: the start runs to the region map with the public user: the first index refresh
		// continues it, the features are downloaded, the viewer is in the world with the pins of
		// the public projects, the loading screen is closed.
		[Fact]
		public void StartsToTheRegionMapWithTheLoadingScreenClosed()
		{
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("tree");
				Assert.Contains("World  [Button]", shown);
				Assert.Contains("Label  \"anmelden\"", shown);
				Assert.DoesNotContain("Progress  \"", shown);
				Assert.True(Account.GetIsPublicUser());
				Assert.NotNull(FreeRoamManager.Instance.GetPin(new Id<ProjectId>(1)));
				Assert.Null(FreeRoamManager.Instance.GetPin(new Id<ProjectId>(3)));
				Assert.True(File.Exists(PathsLocal.GetRootQuamelor() + "/setup.done"));
				Assert.True(File.Exists(LocalPathManager.GetFeatureBundle()));
				Assert.Equal(Quamelor.MilaLin.UI.UiNodeType.World, Quamelor.MilaLin.UI.ViewerNodeMovement.Instance.GetActiveNodeType());
				Assert.False(app.Logged("Exception"));
			}
		}

		// A2: with the server unreachable the offline dialog offers its help: the IT and support
		// mails, and the log saved as full_log.txt.
		[Fact]
		public void ShowsTheOfflineDialogWhenTheServerIsDown()
		{
			using (AppScene app = new AppScene(() => Backend.PointAt("http://127.0.0.1:1"), false))
			{
				Assert.True(EngineLoop.RunUntil(() => app.Console("tree").Contains("Sie sind offline"), 30f));
				string shown = app.Console("tree");
				Assert.Contains("Button, disabled]\n        Icon  \"\\uF011\"", shown);

				app.Console("click Schreiben Sie uns: support@app.example");
				Assert.StartsWith("mailto:support@app.example?subject=Probleme", Application.LastOpenedURL);
				app.Console("click Bitten Sie Ihren IT-Support um Zugriff auf: https://api.service.example");
				Assert.EndsWith("&cc=support%40app.example", Application.LastOpenedURL);
				app.Console("click Senden Sie uns das full_log.txt");
				Assert.Contains("TryPingServer", File.ReadAllText(PathsLocalShared.GetOUT() + "/full_log.txt"));
				Assert.Equal("file://" + Path.GetFullPath(PathsLocalShared.GetOUT()), Application.LastOpenedURL);

				Assert.DoesNotContain("Sie sind offline", app.Console("click schliessen", "tree"));
			}
		}

		// A7: a later version on the server shows the update panel (an optional one can be put off,
		// a required one not); updating opens the download and quits.
		[Fact]
		public void ShowsTheUpdatePanelAndUpdates()
		{
			using (AppScene app = new AppScene(() => SetVersionIndex("2.0", "1.0")))
			{
				string shown = app.Console("tree");
				Assert.Contains("Title  \"Ein Update ist verfügbar\"", shown);
				Assert.Contains("Label  \"später\"", shown);
				Assert.DoesNotContain("Ein Update ist verfügbar", app.Console("click später", "tree"));

				AppManager.WorldReference.UpdatePanel.SetActive(true);
				app.Console("click aktualisieren", "wait 0.2");
				Assert.Equal("http://web.staging.example/download/2.0", Application.LastOpenedURL);
				Assert.True(EngineLoop.QuitRequested);
			}
			using (AppScene app = new AppScene(() => SetVersionIndex("2.0", "2.0")))
			{
				string shown = app.Console("tree");
				Assert.Contains("Ein Update ist verfügbar", shown);
				Assert.DoesNotContain("später", shown);
			}
		}

		static void SetVersionIndex(string version, string required)
		{
			string index = "{\"Version\": \"" + version + "\", \"RequiredVersion\": \"" + required + "\", \"Download\": \"http://web.staging.example/download/" + version + "\"}";
			Backend.Start().Store.Files["/Resources/App/AppVersion.json"] = Encoding.UTF8.GetBytes(index);
		}

		// A8: the window button switches between windowed and full screen; holding the reset
		// button wipes the settings (but the reset counter) and builds the scene anew, which starts
		// again with no handler of the old scene left on the account switch, and with tools that
		// open the new scene's tabs; a restart while the geo map runs reopens the app, that is,
		// quits it.
		[Fact]
		public void SwitchesTheWindowResetsAndRestarts()
		{
			using (AppScene app = new AppScene())
			{
				Assert.False(Screen.fullScreen);
				app.Console("click Fenster");
				Assert.True(Screen.fullScreen);
				Assert.Equal(1920, Screen.width);
				app.Console("click Fenster");
				Assert.False(Screen.fullScreen);
				Assert.Equal(1600, Screen.width);

				PlayerPrefs.SetInt("LastReset", 3);
				PlayerPrefs.SetString("Note", "weg");
				AppManager before = AppManager.WorldReference;
				app.Console("call FullReset.OnDown", "wait 5.5");
				Assert.True(EngineLoop.RunUntil(() => AppManager.WorldReference != before && AppScene.GetStarted(), 60f));
				Assert.Equal(4, PlayerPrefs.GetInt("LastReset"));
				Assert.False(PlayerPrefs.HasKey("Note"));
				Assert.True(app.Logged("SceneManager.LoadScene(0)"));
				foreach (System.Delegate call in Account.OnAccountSwitchedDelegate.GetInvocationList())
				{
					Assert.True((Object)call.Target != null);
				}
				Assert.Contains("Sie sind nicht angemeldet.", app.Console("click Benutzerkonto", "tree"));

				app.Console("click Neustart");
				Assert.True(EngineLoop.QuitRequested);
				Assert.True(AppManager.WorldReference.ExitScreen.activeSelf);
				Assert.True(app.Logged("MilaLin.exe not found"));
			}
		}

		// A8: quitting ends the process at once, by the button or Escape; the host's own run keeps
		// the key locked, so the start stops at the first Key.CheckUnlocked and logs it.
		[Theory]
		[InlineData("click Beenden")]
		[InlineData("key Escape")]
		public void QuitsTheHostAtOnce(string command)
		{
			string data = Path.Combine(Path.GetTempPath(), "quamelor-tests", "host-" + command.Replace(' ', '-'));
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Host).Assembly.Location + "\"")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			start.Environment["UNITY_DATA_PATH"] = data;
			using (Process host = Process.Start(start))
			{
				StringBuilder log = new StringBuilder();
				host.ErrorDataReceived += (sender, line) => log.AppendLine(line.Data);
				host.BeginErrorReadLine();
				host.StandardInput.WriteLine("wait 3");
				host.StandardInput.WriteLine(command);
				host.StandardInput.WriteLine("wait 60");
				host.StandardInput.Flush();
				Assert.True(host.WaitForExit(40000));
				string output = host.StandardOutput.ReadToEnd();
				Assert.NotEqual(0, host.ExitCode);
				Assert.DoesNotContain("waited 60 s", output);
				Assert.Contains("Quamelor.Key: the licence key is locked.", log.ToString());
			}
		}
	}
}
