// The host (host/): the engine's part. There is no scene file, so the scene is built here as the
// editor would have laid it out: one GameObject for each component the start needs, the inspector
// values and references it would hold, the prefabs the code instantiates, and the buttons wired to
// the program's methods. It adds no logic of the program's own.
using System;
using System.Collections.Generic;
using Prirevo.ProjectUtil;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Interface.Style;
using Quamelor.BaseDALMERA.VersionUtil;
using Quamelor.MilaLin;
using Quamelor.MilaLin.Administration;
using Quamelor.MilaLin.Character;
using Quamelor.MilaLin.UI;
using Quamelor.MilaLin.Viewer;
using Quamelor.MilaLin.World;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using StandIn.Server;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace StandIn.Host
{
	public static partial class Host
	{
		/// <summary>The stand-in server the host started (null when the caller runs its own).</summary>
		public static StandInServer Server { get; private set; }

		/// <summary>The sub-app the scene's AppSwitch is set to in the inspector.</summary>
		public static SubAppType SubApp = SubAppType.MilaLin;

		/// <summary>The scene's roots, as the last build left them.</summary>
		public static readonly List<GameObject> Roots = new List<GameObject>();

		/// <summary>Starts the stand-in server on a free loopback port and points the client at it.</summary>
		public static string StartServer()
		{
			Server = new StandInServer();
			string url = Server.Start();
			PointAt(url);
			return url;
		}

		/// <summary>The client's fixed server addresses, rewritten to the server at that address.</summary>
		public static void PointAt(string url)
		{
			Environment.SetEnvironmentVariable("UNITY_HOSTS", "http://api.staging.example=" + url + ";http://web.staging.example=" + url + ";https://www.mtextur.com=" + url);
		}

		//  SCENE

		/// <summary>
		/// Builds the scene; its components wake now and start in the next frame. Loading the scene
		/// again (SceneManager.LoadScene) destroys it at the end of the frame and builds it anew in
		/// the next one.
		/// </summary>
		public static void BuildScene()
		{
			SceneManager.SceneLoader = LoadScene;
			Roots.Clear();
			Prefabs = Root("Prefabs");
			Prefabs.SetActive(false);

			BuildCamera();
			BuildApp();
			BuildInterface();
			BuildWorld();
			BuildTools();
			BuildAddProject();
			BuildCollaboration();
			BuildMaterials();
		}

		static void LoadScene(int index)
		{
			foreach (GameObject root in Roots.ToArray())
			{
				UnityEngine.Object.Destroy(root);
			}
			Roots.Clear();
			new GameObject("SceneLoad").AddComponent<SceneLoad>();
		}

		/// <summary>Builds the scene at the start of the next frame, once the old one is gone.</summary>
		sealed class SceneLoad : MonoBehaviour
		{
			void Start()
			{
				Destroy(gameObject);
				BuildScene();
			}
		}

		static GameObject Prefabs;

		//  CHARACTER AND CAMERA

		static void BuildCamera()
		{
			GameObject character = Root("Character");
			Add<CameraAdmin>("CameraAdmin");
			CameraRig_ThirdPerson fly = Add<CameraRig_ThirdPerson>("CharacterFly", character.transform, rig =>
			{
				rig.Cam = Own(rig, rig.Cam, "Cam");
				rig.Cam.gameObject.tag = "MainCamera";
				rig.CamOffset = new Vector3(0f, 300f, -600f);
			});
			CameraRig_ThirdPerson orbit = Add<CameraRig_ThirdPerson>("CharacterOrbit", character.transform, rig => rig.Cam = Own(rig, rig.Cam, "Cam"));
			CameraRig_FirstPerson_Teleport vista = Add<CameraRig_FirstPerson_Teleport>("CharacterVista", character.transform, rig => rig.Cam = Own(rig, rig.Cam, "Cam"));
			Character_XR_Free xr = Add<Character_XR_Free>("CharacterXR", character.transform, rig =>
			{
				rig.Cam = Own(rig.CharacterObject.transform, rig.Cam, "Cam");
				rig.CamTrans = Own(rig, rig.CamTrans, rig.Cam.transform);
				rig.CamGeo = Own(rig.CharacterObject.transform, rig.CamGeo, "CamGeo");
				BuildXrMenu(rig);
			});
			Add<CharacterControl>("CharacterControl", null, control =>
			{
				control.CharacterOnScreenFly = fly;
				control.CharacterOnScreenOrbit = orbit;
				control.CharacterOnScreenVista = vista;
				control.CharacterXrFree = xr;
			});
			Add<CharacterAdmin>("CharacterAdmin");
			Add<ViewerTechnology>("ViewerTechnology");
			Add<GeoPlacement>("GeoPlacement", null, geo =>
			{
				geo.Character = Own(geo, geo.Character, character);
				geo.Origin = Own(geo, geo.Origin, Root("Origin"));
			});
			Add<PointerCheck>("PointerCheck");
		}

		//  APP

		static void BuildApp()
		{
			Add<AppVersion>("AppVersion");
			Add<LocalPathManager>("LocalPathManager");
			Add<ProjectIndex>("ProjectIndex");
			Add<ProjectCache>("ProjectCache");
			Add<AccountManager>("AccountManager");
			Add<AppLoader>("AppLoader");
			Add<FeatureLoader>("FeatureLoader");
			Add<InputController>("InputController");
			Add<LocalMode>("LocalMode");
			BrandManager brands = BuildBrands();
			Add<AppSwitch>("AppSwitch", null, appSwitch =>
			{
				appSwitch.SubAppType = SubApp;
				appSwitch.BrandManager = brands;
			});
			Add<AppManager>("AppManager", null, app =>
			{
				AddButton(app.WindowButtons.transform, "Windowed", "Fenster", app.OnClickSetWindowedMode);
				AddButton(app.WindowButtons.transform, "Restart", "Neustart", app.OnClickRestart);
				AddButton(app.WindowButtons.transform, "Exit", "Beenden", app.OnClickExit);

				AddText(app.UpdatePanel.transform, "Title", "Ein Update ist verfügbar");
				AddButton(app.UpdatePanel.transform, "Update", "aktualisieren", app.OnClickUpdate);
				app.UpdateOptionalButton.transform.SetParent(app.UpdatePanel.transform, false);
				Button later = app.UpdateOptionalButton.AddComponent<Button>();
				AddText(later.transform, "Label", "später");
				UnityEventTools.AddBoolPersistentListener(later.onClick, app.UpdatePanel.SetActive, false);
				app.UpdatePanel.SetActive(false);

				AddText(app.ExitScreen.transform, "Text", "wird beendet");
				app.ExitScreen.SetActive(false);
			});
			Add<FullReset>("FullReset");
			Add<AppSupport>("AppSupport");
			BuildSettings();
		}

		/// <summary>
		/// The settings: convention mode and advanced tools (icons show on and off), model icons,
		/// the tool modes with their panels and help, the lock of the models tab (its icon hidden
		/// until the lock changes), quality and world scale.
		/// </summary>
		static void BuildSettings()
		{
			GameObject settings = Root("Settings");
			Add<ToolsAdvanced>("ToolsAdvanced", settings.transform, tools =>
			{
				AddText(tools.Buttons.transform, "Text", "Erweiterte Werkzeuge");
				AddText(tools.Help.transform, "Text", "Hilfe zu den erweiterten Werkzeugen");
				tools.Buttons.SetActive(false);
				tools.Help.SetActive(false);
			});
			Add<SettingsManager>("SettingsManager", settings.transform, manager =>
			{
				manager.IconOff = "\uF204";
				manager.IconOn = "\uF205";
				Button convention = AddButton(manager.transform, "ConventionMode", "Konventionsmodus", manager.ToggleConventionMode);
				manager.IconConventionMode = AddText(convention.transform, "Icon", manager.IconOff);
				Button tools = AddButton(manager.transform, "AdvancedTools", "Erweiterte Werkzeuge", manager.ToggleAdvancedTools);
				manager.IconAdvancedTools = AddText(tools.transform, "Icon", manager.IconOff);
			});
			Add<ModelIconVisibility>("ModelIconVisibility", settings.transform, icons =>
			{
				icons.Btn = AddButton(icons.transform, "ModelIcons", "Modell-Icons", icons.ToggleModelIconVisibility);
			});
			ToolMode toolMode = Add<ToolMode>("ToolMode", settings.transform, mode =>
			{
				string[] labels = { "Übersicht", "Modelle", "Ebenen", "Sonne", "Einstellungen" };
				GameObject[] panels = { mode.OverviewPanel, mode.ModelPanel, mode.LayerPanel, mode.SunPanel, mode.SettingsPanel };
				for (int i = 0; i < labels.Length; i++)
				{
					Button tab = AddButton(mode.transform, "Tab" + i, labels[i], null);
					UnityEventTools.AddIntPersistentListener(tab.onClick, mode.SetTool, i);
					AddText(panels[i].transform, "Text", labels[i]);
					panels[i].SetActive(i == 0);
				}
				AddButton(mode.transform, "Help", "Hilfe", mode.ToggleHelp);
			});
			Add<ButtonLock>("ButtonLock", settings.transform, buttonLock =>
			{
				buttonLock.ButtonsToLock = new[] { toolMode.transform.Find("Tab1").GetComponent<Button>() };
				AddText(buttonLock.LockIcon.transform, "Icon", "\uF023");
				buttonLock.LockIcon.SetActive(false);
			});
			Add<QualityManager>("QualityManager", settings.transform);
			Add<WorldScaleManager>("WorldScaleManager", settings.transform);
		}

		static BrandManager BuildBrands()
		{
			return Add<BrandManager>("BrandManager", null, manager =>
			{
				manager.ProjSelLogo = Own(manager, manager.ProjSelLogo, "ProjSelLogo");
				manager.ViewerLogo = Own(manager, manager.ViewerLogo, "ViewerLogo");
				manager.ViewerLogoAspect = Own(manager, manager.ViewerLogoAspect, "ViewerLogoAspect");
				manager.ViewerPoweredBy = Own(manager, manager.ViewerPoweredBy, "ViewerPoweredBy");
				manager.ExitLogo = Own(manager, manager.ExitLogo, "ExitLogo");
				manager.ExitLogoAspect = Own(manager, manager.ExitLogoAspect, "ExitLogoAspect");
				manager.BrandingQuamelor = Own(manager, manager.BrandingQuamelor, "BrandingQuamelor");
				manager.BrandingDraronia = Own(manager, manager.BrandingDraronia, "BrandingDraronia");
				SetBranding(manager.BrandingQuamelor, "Quamelor", true, new Color32(67, 67, 67, 255));
				SetBranding(manager.BrandingDraronia, "Draronia", false, new Color32(0, 84, 147, 255));
			});
		}

		/// <summary>A brand's name, logo (400 x 200), icon and the colour of selected buttons.</summary>
		static void SetBranding(Branding branding, string brandName, bool poweredByQuamelor, Color selected)
		{
			branding.BrandName = brandName;
			branding.Logo = Sprite.Create(new Texture2D(400, 200) { name = brandName }, new Rect(0f, 0f, 400f, 200f), new Vector2(0.5f, 0.5f));
			branding.Icon = new Texture2D(256, 256) { name = brandName };
			branding.PoweredByQuamelor = poweredByQuamelor;
			branding.BackgrColSelected = selected;
		}

		//  INTERFACE

		static void BuildInterface()
		{
			Add<LoadingScreen>("LoadingScreen", null, screen => screen.DefaultBackgrounds = new[] { new Texture2D(1920, 1080) });
			Add<EditorInterface>("EditorInterface");
			Add<PanelUserFeedback>("PanelUserFeedback");
			AppLoginInterface login = Add<AppLoginInterface>("AppLoginInterface");
			Add<Quamelor.BaseDALMERA.Tools.Screenshot_UI>("Screenshot_UI");
			Add<FullscreenButton>("FullscreenButton", null, button => AddButton(button.transform, "Window", "Fenster / Vollbild", button.OnClickMaxiMinimize));
			Add<OptionMenuButton>("OptionMenuButton", null, button => AddButton(button.transform, "Options", "Optionen", button.OnClickOpenOptionMenu));
			BuildBrandedButtons();
			BuildMessages();
			Add<RegionMap>("RegionMap", null, map =>
			{
				map.ButtonsLoggedIn.transform.SetParent(map.Panel.transform, false);
				map.ButtonsLoggedOut.transform.SetParent(map.Panel.transform, false);
				Button projects = AddButton(map.ButtonsLoggedIn.transform, "Projects", "", map.OnClickProjectFinder);
				map.ButtonTextProjects = Own(map, map.ButtonTextProjects, projects.GetComponentInChildren<Text>(true));
				Button logout = AddButton(map.ButtonsLoggedIn.transform, "Logout", "abmelden", map.OnClickLogout);
				UnityEventTools.AddPersistentListener(logout.onClick, login.OnClickLogout);
				Button signIn = AddButton(map.ButtonsLoggedOut.transform, "Login", "anmelden", map.OnClickLogin);
				UnityEventTools.AddPersistentListener(signIn.onClick, login.OpenAccountPanel);
				Button world = AddButton(map.Panel.transform, "World", "Welt betreten", map.OnClickEnterWorld);
				world.interactable = false;
				map.WorldButton = Own(map, map.WorldButton, world);
				map.MapButtonShape = Own(map, map.MapButtonShape, world.gameObject.AddComponent<Image>());
				map.Panel.SetActive(false);
			});
			Add<MainUi>("MainUi");
			Add<ViewerNodeMovement>("ViewerNodeMovement");
			Add<ToolHierarchy>("ToolHierarchy");
			Add<ViewerReminders>("ViewerReminders");
			AppStyleVariable style = GetDefaultStyle();
			ReminderGroup reminders = Add<ReminderGroup>("ReminderGroup", null, group =>
			{
				GameObject tab = Prefab("ReminderTab");
				tab.AddComponent<Button>();
				tab.AddComponent<Quamelor.BaseDALMERA.UI.ListButton>();
				ReminderTab reminder = tab.AddComponent<ReminderTab>();
				reminder.ColorSuccess = style.ColorAssignments[0].Type;
				reminder.ColorWarning = style.ColorAssignments[1].Type;
				reminder.ColorCritical = style.ColorAssignments[2].Type;
				group.Spawner.EntryPrefab = tab;
			});
			Quamelor.Packages.InterfaceDALMERA.ViewerInterface.ViewerInterface viewerInterface = Add<Quamelor.Packages.InterfaceDALMERA.ViewerInterface.ViewerInterface>("ViewerInterface", null, viewer =>
			{
				viewer.DefaultStyle = style;
				viewer.ReminderGroup = Own(viewer, viewer.ReminderGroup, reminders);
			});
			BuildPanelContext(viewerInterface);
		}

		/// <summary>
		/// The titles of the viewer interface's layers, which the panel context fills in: the quick
		/// tool layer's title, icon and configuration title; the big tool layer's title, icon and
		/// the titles of its places and its configuration.
		/// </summary>
		static void BuildPanelContext(Quamelor.Packages.InterfaceDALMERA.ViewerInterface.ViewerInterface viewer)
		{
			Transform quick = viewer.PanelRight.QuickToolLayer.transform;
			Transform big = viewer.BigToolLayer.transform;
			Add<Quamelor.Packages.InterfaceDALMERA.ViewerInterface.ViewerInterface_PanelContext>("PanelContext", viewer.transform, context =>
			{
				context.QuickToolLayer_Title_Text = Own(context, context.QuickToolLayer_Title_Text, AddText(quick, "Title", ""));
				context.QuickToolLayer_Icon_Text = Own(context, context.QuickToolLayer_Icon_Text, AddText(quick, "Icon", ""));
				context.QuickToolLayer_Configuration_Title_Text = Own(context, context.QuickToolLayer_Configuration_Title_Text, AddText(quick, "ConfigurationTitle", ""));
				context.BigToolLayer_Title_Text = Own(context, context.BigToolLayer_Title_Text, AddText(big, "Title", ""));
				context.BigToolLayer_Icon_Text = Own(context, context.BigToolLayer_Icon_Text, AddText(big, "Icon", ""));
				context.BigToolLayer_Places_Title_Text = Own(context, context.BigToolLayer_Places_Title_Text, AddText(big, "PlacesTitle", ""));
				context.BigToolLayer_Configuration_Title_Text = Own(context, context.BigToolLayer_Configuration_Title_Text, AddText(big, "ConfigurationTitle", ""));
			});
		}

		static AppStyleVariable DefaultStyle;

		/// <summary>
		/// The viewer interface's default style, an asset (made once, as an asset outlives a scene
		/// load): the colours of the reminder tabs' states success, warning and critical.
		/// </summary>
		static AppStyleVariable GetDefaultStyle()
		{
			if (DefaultStyle == null)
			{
				DefaultStyle = ScriptableObject.CreateInstance<AppStyleVariable>();
				DefaultStyle.name = "DefaultStyle";
				string[] types = { "Success", "Warning", "Critical" };
				Color[] colors = { Color.green, Color.yellow, Color.red };
				for (int i = 0; i < types.Length; i++)
				{
					ColorType type = ScriptableObject.CreateInstance<ColorType>();
					type.name = types[i];
					DefaultStyle.ColorAssignments.Add(new ColorAssignment(type, colors[i]));
				}
			}
			return DefaultStyle;
		}

		/// <summary>
		/// The sub-app's links, painted in the brand's colours: registering and the creator's
		/// landing page.
		/// </summary>
		static void BuildBrandedButtons()
		{
			AppSwitch appSwitch = AppSwitch.WorldReference;
			GameObject links = Root("Links");
			Button register = AddButton(links.transform, "Register", "Registrieren", appSwitch.OnClickOpenRegisterForm);
			register.gameObject.AddComponent<Image>();
			register.gameObject.AddComponent<BrandPaint>().ApplyButton = StyleButton.ButtonColActive;
			Button creator = AddButton(links.transform, "Creator", "Projekte erstellen", appSwitch.OnClickOpenLandingPageCreator);
			creator.gameObject.AddComponent<Image>();
			creator.gameObject.AddComponent<BrandPaint>().ApplyBackground = StyleBackground.BackgrColSelected;
		}

		/// <summary>The message window with its button and entries, and the share requests it tells of.</summary>
		static void BuildMessages()
		{
			Add<MessageWindow>("MessageWindow", null, window =>
			{
				window.MessageEntryParent.SetParent(window.Panel.transform, false);
				AddButton(window.Panel.transform, "Close", "schliessen", window.OnClickClose);
				Button open = AddButton(window.transform, "MessageButton", "Nachrichten", window.OnClickOpen);
				window.MessageButtons = new[] { open.gameObject };
				window.MessageIcons = new[] { AddText(open.transform, "Icon", "\uF0E0") };
				window.IconNewMessages = "\uF0E0";
				window.IconNoMessages = "\uF2B6";
				window.IconColorBlinkBright = Color.white;
				window.IconColorBlinkDark = Color.gray;
				window.IconColorDefault = Color.white;

				GameObject entry = Prefab("MessageEntry");
				MessageEntry component = entry.AddComponent<MessageEntry>();
				component.MessageStateIcon = Own(component, component.MessageStateIcon, "MessageStateIcon");
				component.Title = Own(component, component.Title, "Title");
				component.IconNew = "\uF0E0";
				component.IconOld = "\uF2B6";
				UnityEventTools.AddPersistentListener(entry.AddComponent<Button>().onClick, component.OnClick);
				window.MessageEntryPrefab = Own(window, window.MessageEntryPrefab, entry);
				window.Panel.SetActive(false);
			});
			Add<SharingResponseWindow>("SharingResponseWindow", null, window =>
			{
				window.ResponseParent.SetParent(window.Panel.transform, false);
				AddButton(window.Panel.transform, "Close", "schliessen", window.OnClickClose);
				AddText(window.Message.transform, "Text", "Sie haben unbeantwortete Teilen-Anfragen");
				AddButton(window.Message.transform, "Open", "Anfragen ansehen", window.OnClickOpen);
				window.Message.SetActive(false);

				GameObject entry = Prefab("SharingResponseEntry");
				SharingResponseEntry component = entry.AddComponent<SharingResponseEntry>();
				component.Title = Own(component, component.Title, "Title");
				component.Description = Own(component, component.Description, "Description");
				component.Thumb = Own(component, component.Thumb, "Thumb");
				AddButton(entry.transform, "View", "ansehen", component.OnClickView);
				AddButton(entry.transform, "Accept", "annehmen", component.OnClickAccept);
				component.ThumbsDown = Own(component, component.ThumbsDown, "ThumbsDown");
				UnityEventTools.AddPersistentListener(component.ThumbsDown.GetButton().onClick, component.OnClickReject);
				window.EntryPrefab = Own(window, window.EntryPrefab, entry);
				window.Panel.SetActive(false);
			});
		}

		//  WORLD

		/// <summary>
		/// The world: the project pins under their manager, the button that returns to the region
		/// map, the project search, the link helper that opens project links (those of the info
		/// panel) and the demo notice's watermark.
		/// </summary>
		static void BuildWorld()
		{
			Add<FreeRoamManager>("FreeRoamManager", null, roam =>
			{
				roam.ProjectParent = Own(roam, roam.ProjectParent, Root("Projects").transform);
				roam.PinPrefab = Own(roam, roam.PinPrefab, PinPrefab());
			});
			AddButton(RegionMap.Instance.transform, "Return", "Karte", RegionMap.Instance.OnClickReturnToRegionMap);
			BuildSearch();
			Add<AppLinkHelper>("AppLinkHelper");
			Add<DemoMode>("DemoMode", null, demo =>
			{
				AddText(demo.DemoTexture.transform, "Text", "DEMO");
				demo.DemoTexture.SetActive(false);
				demo.DemoPopup.SetActive(false);
			});
		}

		/// <summary>
		/// The add-project panel, opened from the region map: its buttons search, scan a QR code
		/// (the scanner's), show the advanced ways, log in, create a project and load the examples;
		/// the panel shows those that suit the sub-app, camera, login and admin rights.
		/// </summary>
		static void BuildAddProject()
		{
			AppSwitch appSwitch = AppSwitch.WorldReference;
			AppLoginInterface login = UnityEngine.Object.FindObjectOfType<AppLoginInterface>();
			GameObject search = UnityEngine.Object.FindObjectOfType<SearchList>().SearchPanel;
			Add<AddProjectPanel>("AddProjectPanel", null, panel =>
			{
				Transform buttons = panel.Panel.transform;
				Button bySearch = AddButton(buttons, "Search", "Suchen", null);
				UnityEventTools.AddBoolPersistentListener(bySearch.onClick, search.SetActive, true);
				panel.AddProjectBySearchButton = Own(panel, panel.AddProjectBySearchButton, bySearch.gameObject);
				panel.AddProjectByQRButton = Own(panel, panel.AddProjectByQRButton, AddButton(buttons, "QR", "QR-Code scannen", QRScanner.WorldReference.StartScanner).gameObject);
				Button advanced = AddButton(buttons, "Advanced", "Weitere Möglichkeiten", null);
				UnityEventTools.AddBoolPersistentListener(advanced.onClick, panel.OnClickShowAdvanced, true);
				panel.AddProjectAdvancedButton = Own(panel, panel.AddProjectAdvancedButton, advanced.gameObject);
				Button byAccount = AddButton(buttons, "Account", "Mit Benutzerkonto", panel.OnClickOpenLogin);
				UnityEventTools.AddPersistentListener(byAccount.onClick, login.OpenAccountPanel);
				panel.AddProjectByAccountButton = Own(panel, panel.AddProjectByAccountButton, byAccount.gameObject);
				Button byCreation = AddButton(buttons, "Creation", "Projekt erstellen", appSwitch.OnClickCreateProject);
				UnityEventTools.AddPersistentListener(byCreation.onClick, appSwitch.OnClickOpenLandingPageCreator);
				panel.AddProjectByCreationButton = Own(panel, panel.AddProjectByCreationButton, byCreation.gameObject);
				panel.AddProjectExamplesButton = Own(panel, panel.AddProjectExamplesButton, AddButton(buttons, "Examples", "Beispielprojekte", panel.OnClickLoadDemos).gameObject);
				Button close = AddButton(buttons, "Close", "schliessen", null);
				UnityEventTools.AddBoolPersistentListener(close.onClick, panel.OnClickOpenCloseAddProject, false);
				Button open = AddButton(RegionMap.Instance.Panel.transform, "AddProject", "Projekt hinzufügen", null);
				UnityEventTools.AddBoolPersistentListener(open.onClick, panel.OnClickOpenCloseAddProject, true);
				panel.Panel.SetActive(false);
			});
		}

		/// <summary>
		/// The project search: its field (a search on each change) and the list of the keywords and
		/// projects found.
		/// </summary>
		static void BuildSearch()
		{
			Add<SearchList>("SearchList", null, search =>
			{
				search.Parent.SetParent(search.SearchPanel.transform, false);
				search.SearchField.transform.SetParent(search.SearchPanel.transform, false);
				InputField input = search.SearchField.SearchInput;
				input.placeholder = AddText(input.transform, "Placeholder", "Projekt suchen");
				UnityEventTools.AddVoidPersistentListener(input.onValueChanged, search.SearchField.OnType);

				GameObject entry = Prefab("SearchResultEntry");
				SearchResultEntry component = entry.AddComponent<SearchResultEntry>();
				component.Title = Own(component, component.Title, "Title");
				UnityEventTools.AddPersistentListener(entry.AddComponent<Button>().onClick, component.OnClick);
				search.EntryPrefab = Own(search, search.EntryPrefab, entry);
			});
		}

		/// <summary>
		/// A project pin: the pin model (a skinned mesh whose second material shows the project's
		/// thumbnail) with its building and route animations, the project box, the loading icon
		/// and the name, and the collider the pointer hits three levels below the pin.
		/// </summary>
		static GameObject PinPrefab()
		{
			GameObject prefab = Prefab("ProjectPin");
			Transform pinTrans = Child(prefab.transform, "Pin").transform;
			GameObject model = Child(pinTrans, "PinModel");
			SkinnedMeshRenderer modelRenderer = model.AddComponent<SkinnedMeshRenderer>();
			modelRenderer.sharedMaterials = new[] { NewMaterial("PinBody"), NewMaterial("PinThumb") };
			GameObject hit = Child(model.transform, "Hit");
			hit.layer = (int)Quamelor.BaseDALMERA.UI.BaseIgLayers.ProjectPin;
			hit.AddComponent<BoxCollider>();
			Animator building = Child(model.transform, "Building").AddComponent<Animator>();
			Animator route = Child(model.transform, "Route").AddComponent<Animator>();
			Transform box = Child(pinTrans, "ProjBox").transform;
			MeshRenderer boxRenderer = box.gameObject.AddComponent<MeshRenderer>();
			boxRenderer.sharedMaterial = NewMaterial("ProjBox");
			Transform loading = Child(pinTrans, "Loading").transform;
			MeshRenderer loadingRenderer = loading.gameObject.AddComponent<MeshRenderer>();
			loadingRenderer.sharedMaterial = NewMaterial("Loading");
			Transform textRoot = Child(prefab.transform, "TextRoot").transform;
			TextMesh text = Child(textRoot, "Text").AddComponent<TextMesh>();

			ProjectPin pin = prefab.AddComponent<ProjectPin>();
			pin.PinBuildingAnimation = Own(pin, pin.PinBuildingAnimation, building);
			pin.PinRouteAnimation = Own(pin, pin.PinRouteAnimation, route);
			pin.PinModel = Own(pin, pin.PinModel, model);
			pin.PinModelRenderer = Own(pin, pin.PinModelRenderer, modelRenderer);
			pin.ProjBoxRenderer = Own(pin, pin.ProjBoxRenderer, boxRenderer);
			pin.LoadingRenderer = Own(pin, pin.LoadingRenderer, loadingRenderer);
			pin.PinTrans = Own(pin, pin.PinTrans, pinTrans);
			pin.ProjBoxTrans = Own(pin, pin.ProjBoxTrans, box);
			pin.LoadingTrans = Own(pin, pin.LoadingTrans, loading);
			pin.PinTextRoot = Own(pin, pin.PinTextRoot, textRoot);
			pin.PinText = Own(pin, pin.PinText, text);
			pin.PreviewModelMat = NewMaterial("PreviewModel");
			return prefab;
		}

		static Material NewMaterial(string name)
		{
			return new Material(Shader.Find("Standard")) { name = name };
		}

		//  COLLABORATION

		/// <summary>
		/// What the collaboration screens need of the scene besides the world's demo notice and
		/// link helper: the file explorer that the upload panels choose files with.
		/// </summary>
		static void BuildCollaboration()
		{
			BuildFileExplorer();
		}

		/// <summary>
		/// The file explorer that the upload panels choose files with: its rows, path field and
		/// buttons on its panel, its entry prefab.
		/// </summary>
		static void BuildFileExplorer()
		{
			Add<FileExplorer>("FileExplorer", null, explorer =>
			{
				explorer.Title.transform.SetParent(explorer.Panel.transform, false);
				explorer.InputPath.transform.SetParent(explorer.Panel.transform, false);
				explorer.EntryParent.SetParent(explorer.Panel.transform, false);
				explorer.InputPath.onEndEdit.AddListener(delegate(string path) { explorer.OnInputEndPath(); });
				AddButton(explorer.Panel.transform, "Up", "Ordner hoch", explorer.OnClickUp);
				AddButton(explorer.Panel.transform, "Ok", "übernehmen", explorer.OnCLickOk);
				AddButton(explorer.Panel.transform, "Close", "abbrechen", explorer.OnCLickClose);
				explorer.Panel.SetActive(false);

				GameObject entry = Prefab("FileExplorerEntry");
				Button button = entry.AddComponent<Button>();
				entry.AddComponent<Quamelor.BaseDALMERA.UI.ListButton>();
				FileExplorerEntry component = entry.AddComponent<FileExplorerEntry>();
				UnityEventTools.AddPersistentListener(button.onClick, component.OnButtonClick);
				explorer.EntryPrefab = Own(explorer, explorer.EntryPrefab, entry);
			});
		}

		//  BUILDING BLOCKS

		static GameObject Root(string name)
		{
			GameObject go = new GameObject(name);
			Roots.Add(go);
			return go;
		}

		static GameObject Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>
		/// A template under the inactive prefab root, as a prefab asset is out of the scene.
		/// </summary>
		static GameObject Prefab(string name)
		{
			GameObject prefab = Child(Prefabs.transform, name);
			prefab.AddComponent<RectTransform>();
			return prefab;
		}

		/// <summary>
		/// A component on its own object (a root, or a child of the parent), with its inspector
		/// values set before it wakes.
		/// </summary>
		static T Add<T>(string name, Transform parent = null, Action<T> wire = null) where T : Component
		{
			GameObject go = parent == null ? Root(name) : Child(parent, name);
			go.SetActive(false);
			T component = go.AddComponent<T>();
			wire?.Invoke(component);
			go.SetActive(true);
			return component;
		}

		/// <summary>
		/// The holder's own part for a field: the object the scene references gave the field when
		/// it is the holder's child of that name, else a new child of that name with the component.
		/// </summary>
		static T Own<T>(Component holder, T filled, string name) where T : Component
		{
			if (filled != null && filled.transform.parent == holder.transform && filled.name == name)
			{
				return filled;
			}
			return Child(holder.transform, name).AddComponent<T>();
		}

		/// <summary>
		/// The part given for a field; the blank child the scene references made for the field is
		/// removed.
		/// </summary>
		static T Own<T>(Component holder, T filled, T part) where T : UnityEngine.Object
		{
			GameObject blank = filled is Component component ? component.gameObject : filled as GameObject;
			GameObject kept = part is Component partComponent ? partComponent.gameObject : part as GameObject;
			if (blank != null && blank != kept && blank.transform.parent == holder.transform && blank.transform.childCount == 0)
			{
				UnityEngine.Object.DestroyImmediate(blank);
			}
			return part;
		}

		static Text AddText(Transform parent, string name, string text)
		{
			Text label = Child(parent, name).AddComponent<Text>();
			label.text = text;
			return label;
		}

		/// <summary>A button with its label, its click wired in the inspector (when given).</summary>
		static Button AddButton(Transform parent, string name, string label, UnityAction call)
		{
			GameObject go = Child(parent, name);
			Button button = go.AddComponent<Button>();
			AddText(go.transform, "Label", label);
			if (call != null)
			{
				UnityEventTools.AddPersistentListener(button.onClick, call);
			}
			return button;
		}
	}
}
