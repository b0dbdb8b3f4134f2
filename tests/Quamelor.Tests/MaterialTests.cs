using System.Collections.Generic;
using System.Linq;
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Painter;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using Quamelor.WebAssetDALMERA.WebMaterials;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Quamelor.Tests
{
	public class MaterialTests
	{
		/// <summary>
		/// The material tab of the loaded sample project, set up as MainUi and MaterialConfigTab do:
		/// the browser's library joins the global materials before the project loads, the assigner
		/// opens with the project painter's assigner and selector. The project's second model is
		/// entered; it has a facade (slots Wand, Sockel) and a floor (Boden), and its bundle the
		/// materials klinker and glas. Returns the facade's and the floor's renderer.
		/// </summary>
		static Renderer[] OpenMaterialTab()
		{
			Backend.Start();
			GlobalMaterials.Instance.AddBrowser(WebMaterialBrowser_UI.Instance);
			WebMaterialBrowser_UI.Instance.SetUp(EditorInterface.Instance.ToolAdmin.ToolConfigPanel);

			ProjectInstance project = SampleProject.Spawn(SampleProject.Stage());
			Assert.True(SampleProject.Run(project.Load(ProjectDataAccessLevel.Full)));
			Assert.True(SampleProject.Run(project.GetProjectController().ModelToggler.EnterModel(project.GetModelControllers()[1])));

			ProjectPainter painter = project.GetProjectController().ProjectPainter;
			MaterialAssigner_UI.Instance.MaterialAssigner_Button_Prefab = ButtonPrefab();
			MaterialAssigner_UI.Instance.SetUp(EditorInterface.Instance.ToolAdmin.ToolConfigPanel);
			MaterialAssigner_UI.Instance.Open(painter.GetAssigner(), painter.GetSelector());
			GameObject spawned = project.GetModelControllers()[1].ModelGeometry.SpawnedObject;
			Renderer[] renderers = spawned.GetComponentsInChildren<Renderer>();
			return new[] { renderers.Single(r => r.name == "Fassade"), renderers.Single(r => r.name == "Boden") };
		}

		/// <summary>The assigner's material button: the material, its select and its favourite button.</summary>
		static GameObject ButtonPrefab()
		{
			GameObject prefab = InterfaceScene.Prefab("MaterialAssigner_Button");
			Button material = prefab.AddComponent<Button>();
			prefab.AddComponent<ListButton>();
			MaterialAssigner_Button button = prefab.AddComponent<MaterialAssigner_Button>();
			button.Material_Button = material;
			button.Select_Button = Child(prefab, "Select");
			button.Favor_Button = Child(prefab, "Favor");
			return prefab;
		}

		static Button Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child.AddComponent<Button>();
		}

		static string[] Slots(Renderer renderer)
		{
			return renderer.sharedMaterials.Select(m => m.name).ToArray();
		}

		/// <summary>Runs console commands, then frames until the condition holds; returns what the console printed.</summary>
		static string Console(System.Func<bool> until, params string[] commands)
		{
			string shown = InterfaceScene.Console(commands);
			Assert.True(EngineLoop.RunUntil(until, 10f), "timed out after: " + string.Join(", ", commands));
			return shown;
		}

		static bool Shows(string text)
		{
			return EngineConsole.Tree().Contains(text);
		}

		// E1, E2, E3 from the start: the material tool of the entered project lists the slots of
		// the entered model and its layers as the bundle gives them; a slot chosen, a type's material picked in the browser is downloaded
		// and goes on that slot; back in the tab it is the slot's material in the browser's
		// library; favoured, the favourites hold it; reset gives the slot its own material again;
		// favoured again, it leaves the favourites.
		[Fact]
		public void MaterialToolDownloadsAssignsFavoursAndResets()
		{
			using (AppScene app = WorldTests.LoggedIn(Backend.Anna, Backend.AnnaPassword))
			{
				WorldTests.Enter(app, "Seeblick");
				GameObject model = ProjectFocus.Instance.GetFocussedProject().GetModelControllers()[0].ModelGeometry.SpawnedObject;
				Renderer facade = model.GetComponentInChildren<Renderer>();
				Assert.Contains("Dropdown  [Dropdown \"Keine Auswahl\" of \"Keine Auswahl|Wand|Sockel|Ziegel|Holz\"]", app.Console("click Konfigurieren", "click Material", "tree"));

				Console(() => Slots(facade)[1] == "101", "type Dropdown Sockel", "click Material finden", "wait 0.5", "click Putz", "wait 0.5", "click Kalkputz weiß");
				Assert.Equal(new[] { "Wand", "101" }, Slots(facade));
				Console(() => Shows("Label  \"101\""), "click weiter");
				Assert.Contains("Dropdown2  [Dropdown \"mtextur\"", EngineConsole.Tree());

				string shown = app.Console("click ImageButton 2/Favor", "type Dropdown2 Favoriten", "tree");
				Assert.Contains("Dropdown2  [Dropdown \"Favoriten\"", shown);
				Assert.Contains("ImageButton 2", shown);

				shown = app.Console("click Body/Button", "tree");
				Assert.Equal(new[] { "Wand", "Sockel" }, Slots(facade));
				Assert.Contains("Label  \"Originalmaterial\"", shown);
				app.Console("click ImageButton 2/Favor");
				Assert.DoesNotContain("ImageButton", EngineConsole.Tree());
				Assert.False(app.Logged("Exception"));
			}
		}

		// E1: the browser lists the types; a type's materials page forward and back (13 plaster
		// materials: 2 pages) and filter by colour; back to the types, to the manufacturers and
		// their materials; a material's info shows its facts and opens its links.
		[Fact]
		public void BrowsesByTypeManufacturerAndColourWithPagesAndInfo()
		{
			using (new TestScene())
			{
				OpenMaterialTab();
				Console(() => Shows("\"Beton\""), "type Dropdown Wand", "click Material finden");
				Assert.Contains("Label  \"Hersteller\"", EngineConsole.Tree());

				Console(() => Shows("\"Reibeputz grau\""), "click Putz");
				string tree = EngineConsole.Tree();
				Assert.Contains("ImageButton 12", tree);
				Assert.DoesNotContain("ImageButton 13", tree);
				Assert.DoesNotContain("Edelputz rot", tree);

				Console(() => Shows("\"Edelputz rot\"") && !Shows("\"Kalkputz weiß\""), "click 2");
				Console(() => Shows("\"Kalkputz weiß\""), "click Previous");

				// The fourth colour is red: two plaster materials.
				Console(() => Shows("\"Lehmputz rot\"") && !Shows("\"Kalkputz weiß\""), "click Grid2/ImageButton 4");
				Assert.Contains("\"Edelputz rot\"", EngineConsole.Tree());
				Console(() => Shows("\"Kalkputz weiß\""), "click Alle Farben");

				Console(() => Shows("\"Beton\""), "click zurück");
				// Back from a manufacturer's second page, the next manufacturer's materials start at
				// their first.
				Console(() => Shows("\"Steinmetz Alpen\""), "click Hersteller");
				Console(() => Shows("\"Kalkputz weiß\""), "click Kalkwerk Nord");
				Console(() => Shows("\"Edelputz rot\""), "click 2");
				Console(() => Shows("\"Steinmetz Alpen\""), "click zurück");
				Console(() => Shows("\"Lärche natur\"") && !Shows("\"Edelputz rot\""), "click Holzbau Süd");

				Console(() => Shows("\"mtextur-ID: 202\""), "click Lärche natur");
				tree = EngineConsole.Tree();
				Assert.Contains("Title  \"Lärche natur\"", tree);
				Assert.Contains("\"Hersteller: Holzbau Süd\"", tree);
				Assert.Contains("\"Typ: Holz\"", tree);
				Assert.Contains("\"Farbe: Braun\"", tree);
				InterfaceScene.Console("click PDF");
				Assert.Equal("https://www.holzbau-sued.example/datenblatt/laerche-natur.pdf", Application.LastOpenedURL);
				InterfaceScene.Console("click Email");
				Assert.StartsWith("mailto:anfrage@holzbau-sued.example?subject=", Application.LastOpenedURL);
				Assert.Contains(System.Uri.EscapeDataString("Lärche natur | Fassade | mtextur ID = 202"), Application.LastOpenedURL);

				Console(() => Shows("\"Kalkwerk Nord\""), "click zurück");
			}
		}

		// E2: a material typed in by its id is made from its textures (tiled by its shape, its
		// bump map turned into a normal map) and goes on the selected slot only. A material whose
		// bump map cannot be had is still applied; both join the browser's library.
		[Fact]
		public void TypedInMaterialIsTiledAndGetsANormalMap()
		{
			using (new TestScene())
			{
				Renderer[] parts = OpenMaterialTab();
				Console(() => Slots(parts[0])[1] == "101", "type Dropdown Sockel", "click Material finden", "wait 0.5", "type mtextur ID 101");
				Assert.Equal(new[] { "Wand", "101" }, Slots(parts[0]));
				Assert.Equal(new[] { "Boden" }, Slots(parts[1]));
				Material applied = parts[0].sharedMaterials[1];
				Assert.Equal(64, applied.mainTexture.width);
				Assert.Equal(new Vector2(0.5f, 1f), applied.mainTextureScale);
				Assert.True(applied.IsKeywordEnabled("_NORMALMAP"));
				Assert.Equal(new Color(0.5f, 0.5f, 1f, 1f), ((Texture2D)applied.GetTexture("_BumpMap")).GetPixel(3, 3));

				// The bump map's medium file is missing on the server.
				Console(() => Slots(parts[0])[1] == "113", "type mtextur ID 113");
				Assert.True(parts[0].sharedMaterials[1].GetTexture("_BumpMap") is Texture2D);
				Console(() => Shows("Label  \"113\"") && Shows("ImageButton 3"), "click abbrechen");
			}
		}

		// E3: slots are chosen from the list (and highlighted) or by their material; a material of
		// another library goes on the chosen slots; closing ends the selection and keeps what was
		// assigned.
		[Fact]
		public void AssignerSelectsSlotsByListOrMaterialAndSwitchesLibraries()
		{
			using (new TestScene())
			{
				Renderer[] parts = OpenMaterialTab();
				string tree = EngineConsole.Tree();
				Assert.Contains("Dropdown  [Dropdown \"Keine Auswahl\" of \"Keine Auswahl|Wand|Sockel|Boden\"]", tree);
				Assert.DoesNotContain("Material-Sammlung", tree);

				InterfaceScene.Console("type Dropdown Wand");
				Renderer highlight = parts[0].transform.Find(PaintHighlight.OverlayName).GetComponent<Renderer>();
				Assert.Equal(new[] { MaterialAssigner_UI.Instance.HighlightMaterial, MaterialAssigner_UI.Instance.InvisibleMaterial }, highlight.sharedMaterials);
				Assert.Contains("Dropdown2  [Dropdown \"mtextur\" of \"mtextur|Features|3D Modell|Favoriten\"]", EngineConsole.Tree());

				InterfaceScene.Console("type Dropdown2 3D Modell", "click klinker", "type Dropdown Boden", "click klinker", "type Dropdown Sockel", "click glas");
				Assert.Equal(new[] { "klinker", "glas" }, Slots(parts[0]));
				Assert.Equal(new[] { "klinker" }, Slots(parts[1]));

				InterfaceScene.Console("click ImageButton 2/Select");
				tree = EngineConsole.Tree();
				Assert.Contains("Dropdown  [Dropdown \"2 Flächen ausgewählt\"", tree);
				Assert.Contains("Label  \"klinker\"", tree);

				InterfaceScene.Console("click ToolConfigPanel/Content/Close");
				EngineLoop.Update();
				Assert.Null(parts[0].transform.Find(PaintHighlight.OverlayName));
				Assert.DoesNotContain("Auswahl:", EngineConsole.Tree());
				Assert.Equal(new[] { "klinker", "glas" }, Slots(parts[0]));
			}
		}

		// The material requests: filters set to -1 stay out of the URL; "Total" counts all
		// entries and a list without page size is one page of that many.
		[Fact]
		public void MaterialRequestsFilterPageAndCount()
		{
			using (new TestScene())
			{
				Backend.Start();
				MtexDownloadFunctions api = MtexDownloadFunctions.Instance;
				Dictionary<string, int> filters = new Dictionary<string, int> { ["manufacturer_id"] = -1, ["type_id"] = 1, ["color_id"] = -1, ["per_page"] = 12, ["page"] = 2 };
				List<MtexMaterialBasic> page = null;
				Backend.Run(api.GetMaterials(filters, value => page = value));
				Assert.Equal(new[] { "Edelputz rot" }, page.Select(m => m.Name));
				string total = null;
				Backend.Run(api.GetTotalEntries(filters, value => total = value));
				Assert.Equal("13", total);

				List<MtexType> types = null;
				Backend.Run(api.GetTypes(value => types = value));
				Assert.Equal(6, types.Count);
				List<MtexManufacturer> manufacturers = null;
				Backend.Run(api.GetManufacturers(value => manufacturers = value, 3, 2));
				Assert.Equal(new[] { "mtextur xyz" }, manufacturers.Select(m => m.Name));
			}
		}
	}
}
