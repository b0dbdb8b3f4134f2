/*
 * Drives app startup and shutdown. Start runs RunStart, which shows the loading screen, handles a
 * first launch, pings the server, checks for updates, sets up app and UI components and starts
 * auto-login. The rest of startup, ContinueStartAfterLogin, does not follow the login directly. It
 * runs when ProjectIndex first raises its refresh event, through a handler that StartAppClasses
 * registers and that removes itself on its first call. The class also provides reset, restart,
 * quit and window-mode actions for menu buttons.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using Quamelor.MilaLin.Viewer;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Tools;
using Quamelor.BaseDALMERA.UI;
using Quamelor.MilaLin.Character;
using Quamelor.MilaLin.UI;
using Quamelor.MilaLin.UI.Edit;
using Quamelor.MilaLin.World;
using Prirevo.UI;
using Prirevo.ProjectUtil;
using Prirevo.AccountUtil;
using Prirevo.DataUtil;

using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;
using AppVersion = Quamelor.BaseDALMERA.VersionUtil.AppVersion;
using Screenshot_UI = Quamelor.BaseDALMERA.Tools.Screenshot_UI;

namespace Quamelor.MilaLin
{
	public class AppManager : MonoBehaviour
	{
		//  STATIC
		public static AppManager WorldReference;
		private static int ResetCounter = 1;
		private static string PrefsKeyReset = "LastReset";

		//  VARIABLES
		protected bool IsAwoken;

		//  CONNECTIONS
		[Header("Connections | Interface")]
		public GameObject WindowButtons;
		public GameObject UpdatePanel;
		public GameObject UpdateOptionalButton;
		public GameObject ExitScreen;

		//  UNITY CALLS
		protected void Awake()
		{
			if ( !IsAwoken )
			{
				IsAwoken = true;
				WorldReference = this;
			}
	    }

	    protected void Start()
	    {
		    StartCoroutine(RunStart());
		}

		private IEnumerator RunStart()
		{
			DBug.Log(string.Empty, D.FUNC_NAME);

			// AppSwitch is set up first, so the variant's name and brand are applied before the
			// other steps run.
			AppSwitch.WorldReference.SetUp();

			BaseLoadingScreen.Instance.StartLoading("lädt", D.FUNC_NAME);
			BaseLoadingScreen.Instance.AddPhase("erster start nach installation?");

			BaseLoadingScreen.Instance.SetPhaseIcon("\uF1EB");
			BaseLoadingScreen.Instance.SetProgress(0.0f);

			// On a first launch this wipes prefs and switches to windowed mode before the server
			// ping.
			CheckInitialSetup();

			BaseLoadingScreen.Instance.AddPhase("allgemeine einstellungen");
			QualitySettings.SetQualityLevel(5);

			BaseLoadingScreen.Instance.AddPhase("verbindung zum server");
			yield return StartCoroutine(LocalMode.WorldReference.TryPingServer());

			BaseLoadingScreen.Instance.AddPhase("sucht nach update");
			BaseLoadingScreen.Instance.SetPhaseIcon("\uF021");
			BaseLoadingScreen.Instance.SetProgress(0.1f);
			yield return StartCoroutine(CheckForUpdate());

			BaseLoadingScreen.Instance.AddPhase("startet komponenten");
			BaseLoadingScreen.Instance.SetPhaseIcon("\uF40E");
			BaseLoadingScreen.Instance.SetProgress(0.2f);
			yield return StartCoroutine(StartAppClasses());
			yield return StartCoroutine(StartUIClasses());

			BaseLoadingScreen.Instance.AddPhase("authorisierung");
			BaseLoadingScreen.Instance.SetPhaseIcon("\uF502");
			BaseLoadingScreen.Instance.SetProgress(0.3f);

			( ( AppLoginInterface ) AppLoginInterface.Instance ).SetUp();
			// OnInitialLoginComplete only adds a loading phase. The next startup step is triggered
			// by the index refresh handler, not by this callback.
			yield return StartCoroutine(AccountManager.WorldReference.AutoLogin(( ( SetString ) OnInitialLoginComplete )));

			// RunStart ends with the loading screen still open, and ContinueStartAfterLogin is
			// what stops it.
			BaseLoadingScreen.Instance.AddPhase("aktualisiert cache");
			BaseLoadingScreen.Instance.SetPhaseIcon("\uF0ED");
		}

		private IEnumerator StartAppClasses()
		{
			DBug.Log(string.Empty, D.FUNC_NAME);

			ProjectIndex.Instance.SetUp(LocalPathManager.GetLocalCache());
			ProjectCache.Instance.SetUp(LocalPathManager.GetLocalCache(), ProjectIndex.Instance);

			ProjectIndex.Instance.OnIndexRefreshedDelegate += OnInitialIndexLoaded;

			CharacterControl.Instance.SetUp();

			yield break;
		}

		private IEnumerator StartUIClasses()
		{
			DBug.Log(string.Empty, D.FUNC_NAME);

			Screenshot_UI.Instance.SetUp(ToolConfigPanel.Instance);
			QRScanner.WorldReference.SetUp();

			yield break;
		}

		private IEnumerator ContinueStartAfterLogin()
		{
			DBug.Log(string.Empty, D.FUNC_NAME);

			BaseLoadingScreen.Instance.AddPhase("refresh account data");
			BaseLoadingScreen.Instance.SetPhaseIcon("\uF7F3");
			BaseLoadingScreen.Instance.SetProgress(0.4f);
			yield return StartCoroutine(AccountManager.WorldReference.Refresh());

			BaseLoadingScreen.Instance.AddPhase("load basic data");
			BaseLoadingScreen.Instance.SetPhaseIcon("\uF135");
			BaseLoadingScreen.Instance.SetProgress(0.6f);
			yield return StartCoroutine(AppLoader.WorldReference.StartLoader());

			BaseLoadingScreen.Instance.AddPhase("open map");
			BaseLoadingScreen.Instance.SetPhaseIcon("\uF59F");
			BaseLoadingScreen.Instance.SetProgress(0.9f);
			// The map is opened before the viewer loads, and it is told that loading is complete
			// only after LoadViewer finishes.
			RegionMap.Instance.OpenClose(true, true);
			yield return StartCoroutine(MainUi.Instance.LoadViewer());

			RegionMap.Instance.OnLoadingComplete();

			BaseLoadingScreen.Instance.StopLoading("AppManager::RunStart");

			if ( MessageWindow.Instance.GetHasNewMessages() )
			{
				MessageWindow.Instance.OpenClose(true);
			}

			DBug.Log("Done", D.FUNC_NAME);
		}

		private void RefreshWindowButtons()
		{
			UnityEngine.Debug.Log(Screen.fullScreen);
			WindowButtons.SetActive(Screen.fullScreen);
		}

		private void OnInitialIndexLoaded()
		{
			DBug.Log(string.Empty, D.FUNC_NAME);

			// Unsubscribing first means a later index refresh cannot start ContinueStartAfterLogin
			// a second time.
			ProjectIndex.Instance.OnIndexRefreshedDelegate -= OnInitialIndexLoaded;

			StartCoroutine(ContinueStartAfterLogin());
		}

		private void OnInitialLoginComplete( string message )
		{
			DBug.Log(message, D.FUNC_NAME);

			BaseLoadingScreen.Instance.AddPhase("authorisierung erfolgreich");
		}

		//  MENU CALLS
		public void OnClickSetWindowedMode()
		{
			ToggleWindowedMode();
		}

		public void OnClickExit()
		{
			Quit();
		}

		public void OnClickRestart()
		{
			Restart();
		}

		public void OnClickUpdate()
		{
			StartCoroutine(AppVersion.WorldReference.UpdateApp());
		}

		//  FUNCTIONS
		private void CheckInitialSetup()
		{
			string path = PathsLocal.GetRootQuamelor();

			// The root folder is created when absent, so the marker file can be written inside it.
			if ( !Directory.Exists(path) )
			{
				Directory.CreateDirectory(path);
			}

			// A setup.done marker in the Quamelor root marks that setup has run. Only without it
			// are prefs wiped, windowed mode set and the marker created.
			string pathSetupDone = path + "/setup.done";

			bool firstLaunch = !File.Exists(pathSetupDone);

			if ( !firstLaunch )
			{
				return;
			}

			ResetPrefs();
			SetWindowedMode();
			File.Create(pathSetupDone);
		}

		private void ReOpenApp()
		{
			DBug.Log(string.Empty, D.FUNC_NAME, D.EXIT);

			DisplayExitScreen();
			// The executable name comes from the variant name, so "MilaLin" gives MilaLin.exe. The
			// check looks for it in the folder above Application.dataPath.
			string VAEXEPath = AppSwitch.WorldReference.GetSubApp().GetName() + ".exe";
			string SUPath = Application.dataPath + "/../" + VAEXEPath;
			if ( File.Exists(SUPath) )
			{
				Process p = new Process();

				p.StartInfo.FileName = VAEXEPath;
				p.StartInfo.Arguments = Application.dataPath;

				p.Start();
			}
			else
			{
				DBug.Log(SUPath + " not found", D.FUNC_NAME, D.WARNING);
			}

			// The app quits whether or not a new process was started.
			Application.Quit();
		}

		private void DisplayExitScreen()
		{
			ExitScreen.SetActive(true);
		}

		private IEnumerator CheckForUpdate()
		{
			yield return StartCoroutine(AppVersion.WorldReference.CheckForUpdate());

			// A required update shows the update panel without the optional button, and an
			// optional update shows both. With no update the panel is left as it was.
			if ( AppVersion.WorldReference.GetRequiredUpdateFound() )
			{
				UpdatePanel.SetActive(true);
				UpdateOptionalButton.SetActive(false);
			}
			else if ( AppVersion.WorldReference.GetUpdateFound() )
			{
				UpdatePanel.SetActive(true);
				UpdateOptionalButton.SetActive(true);
			}
		}

		public void Reset()
		{
			DisplayExitScreen();

			AssetBundle.UnloadAllAssetBundles(true);
			ResetPrefs();

			ProjectIndex.Instance.Reset();
			ProjectCache.Instance.Reset();

			Caching.ClearCache();

			// In the Windows and macOS editors the scene is not reloaded, so play continues on the
			// wiped state. Other platforms restart from scene index 0.
			switch ( Application.platform )
			{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.OSXEditor:
					break;

				default:
					UnityEngine.SceneManagement.SceneManager.LoadScene(0);
					break;
			}
		}

		public void ResetPrefs()
		{
			if ( PlayerPrefs.HasKey(PrefsKeyReset) )
			{
				// For example, a stored 3 becomes 4. Without the key, the static counter's current
				// value is written, which is 1 on first use in a run.
				ResetCounter = PlayerPrefs.GetInt(PrefsKeyReset) + 1;
			}

			// DeleteAll erases the counter as well, which is why it is read before and written
			// back after.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt(PrefsKeyReset, ResetCounter);
		}

		public void Restart()
		{
			DisplayExitScreen();

			bool doReloadScene = true;
			bool doAppRestart = true;
			// The scene is reloaded only when GeoPlacement.ShutDown returns true and the variant
			// allows restart. Otherwise an allowed restart relaunches the executable and a
			// disallowed one quits.
			doReloadScene = GeoPlacement.ShutDown();
			doAppRestart = AppSwitch.WorldReference.GetSubApp().GetAppRestartEnabled();

			doReloadScene = doReloadScene && doAppRestart;

			// FreeRoamManager is unloaded on every path, before the scene reload, the relaunch or
			// the quit.
			FreeRoamManager.Unload();

			if ( doReloadScene )
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(0);
			}
			else
			{
				if ( doAppRestart )
				{
					ReOpenApp();
				}
				else
				{
					Quit();
				}
			}
		}

		public void Quit()
		{
			DisplayExitScreen();
			// Killing the current process ends the app at once, without going through
			// Application.Quit.
			Process.GetCurrentProcess().Kill();
		}

		public void SetWindowedMode()
		{
			// Windowed mode always uses a fixed 1600x900 size.
			Screen.SetResolution(1600, 900, false);
		}

		public void SetFullScreenMode()
		{
			Screen.fullScreen = true;
			// Full screen takes the display's current resolution.
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true );
		}

		public void ToggleWindowedMode()
		{
			if ( Screen.fullScreen )
			{
				SetWindowedMode();
			}
			else
			{
				SetFullScreenMode();
			}
		}
	}
}
