using System.Linq;
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.Painter;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class MaterialTests
	{
		/// <summary>
		/// Anna's saved login, Seeblick entered and its Material tool opened, as the program offers
		/// them. The entered model's parts: a facade (slots Wand, Sockel) and a roof (Ziegel).
		/// </summary>
		static AppScene OpenMaterialTool(out Renderer[] parts)
		{
			AppScene app = WorldTests.LoggedIn(Backend.Anna, Backend.AnnaPassword);
			WorldTests.Enter(app, "Seeblick");
			parts = ProjectFocus.Instance.GetFocussedProject().GetModelControllers()[0].ModelGeometry.SpawnedObject.GetComponentsInChildren<Renderer>();
			app.Console("click Konfigurieren", "click Material");
			return app;
		}

		static string[] Slots(Renderer renderer)
		{
			return renderer.sharedMaterials.Select(m => m.name).ToArray();
		}

		/// <summary>Runs console commands, then frames until the condition holds; returns what the console printed.</summary>
		static string Console(AppScene app, System.Func<bool> until, params string[] commands)
		{
			string shown = app.Console(commands);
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
			using (AppScene app = OpenMaterialTool(out Renderer[] parts))
			{
				Renderer facade = parts[0];
				Assert.Contains("Dropdown  [Dropdown \"Keine Auswahl\" of \"Keine Auswahl|Wand|Sockel|Ziegel|Holz\"]", app.Console("tree"));

				Console(app, () => Slots(facade)[1] == "101", "type Dropdown Sockel", "click Material finden", "wait 0.5", "click Putz", "wait 0.5", "click Kalkputz weiß");
				Assert.Equal(new[] { "Wand", "101" }, Slots(facade));
				Console(app, () => Shows("Label  \"101\""), "click weiter");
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
			using (AppScene app = OpenMaterialTool(out _))
			{
				Console(app, () => Shows("\"Beton\""), "type Dropdown Wand", "click Material finden");
				Assert.Contains("Label  \"Hersteller\"", EngineConsole.Tree());

				Console(app, () => Shows("\"Reibeputz grau\""), "click Putz");
				string tree = EngineConsole.Tree();
				Assert.Contains("ImageButton 12", tree);
				Assert.DoesNotContain("ImageButton 13", tree);
				Assert.DoesNotContain("Edelputz rot", tree);

				Console(app, () => Shows("\"Edelputz rot\"") && !Shows("\"Kalkputz weiß\""), "click 2");
				Console(app, () => Shows("\"Kalkputz weiß\""), "click Previous");

				// The fourth colour is red: two plaster materials.
				Console(app, () => Shows("\"Lehmputz rot\"") && !Shows("\"Kalkputz weiß\""), "click Grid2/ImageButton 4");
				Assert.Contains("\"Edelputz rot\"", EngineConsole.Tree());
				Console(app, () => Shows("\"Kalkputz weiß\""), "click Alle Farben");

				Console(app, () => Shows("\"Beton\""), "click zurück");
				// Back from a manufacturer's second page, the next manufacturer's materials start at
				// their first.
				Console(app, () => Shows("\"Steinmetz Alpen\""), "click Hersteller");
				Console(app, () => Shows("\"Kalkputz weiß\""), "click Kalkwerk Nord");
				Console(app, () => Shows("\"Edelputz rot\""), "click 2");
				Console(app, () => Shows("\"Steinmetz Alpen\""), "click zurück");
				Console(app, () => Shows("\"Lärche natur\"") && !Shows("\"Edelputz rot\""), "click Holzbau Süd");

				Console(app, () => Shows("\"mtextur-ID: 202\""), "click Lärche natur");
				tree = EngineConsole.Tree();
				Assert.Contains("Title  \"Lärche natur\"", tree);
				Assert.Contains("\"Hersteller: Holzbau Süd\"", tree);
				Assert.Contains("\"Typ: Holz\"", tree);
				Assert.Contains("\"Farbe: Braun\"", tree);
				app.Console("click PDF");
				Assert.Equal("https://www.holzbau-sued.example/datenblatt/laerche-natur.pdf", Application.LastOpenedURL);
				app.Console("click Email");
				Assert.StartsWith("mailto:anfrage@holzbau-sued.example?subject=", Application.LastOpenedURL);
				Assert.Contains(System.Uri.EscapeDataString("Lärche natur | Fassade | mtextur ID = 202"), Application.LastOpenedURL);

				Console(app, () => Shows("\"Kalkwerk Nord\""), "click zurück");

				// Without an answer from the material server a list comes empty, and nothing throws.
				Console(app, () => Shows("\"Beton\""), "click zurück");
				Backend.PointAt("http://127.0.0.1:9");
				Console(app, () => Shows("Label  \"zurück\"") && !Shows("\"Kalkwerk Nord\""), "click Hersteller");
				Assert.False(app.Logged("Exception"));
			}
		}

		// E2: a material typed in by its id is made from its textures (tiled by its shape, its
		// bump map turned into a normal map) and goes on the selected slot only. A material whose
		// bump map cannot be had is still applied.
		[Fact]
		public void TypedInMaterialIsTiledAndGetsANormalMap()
		{
			using (AppScene app = OpenMaterialTool(out Renderer[] parts))
			{
				Console(app, () => Slots(parts[0])[1] == "101", "type Dropdown Sockel", "click Material finden", "wait 0.5", "type mtextur ID 101");
				Assert.Equal(new[] { "Wand", "101" }, Slots(parts[0]));
				Assert.Equal(new[] { "Ziegel" }, Slots(parts[1]));
				Material applied = parts[0].sharedMaterials[1];
				Assert.Equal(64, applied.mainTexture.width);
				Assert.Equal(new Vector2(0.5f, 1f), applied.mainTextureScale);
				Assert.True(applied.IsKeywordEnabled("_NORMALMAP"));
				Assert.Equal(new Color(0.5f, 0.5f, 1f, 1f), ((Texture2D)applied.GetTexture("_BumpMap")).GetPixel(3, 3));

				// The bump map's medium file is missing on the server.
				Console(app, () => Slots(parts[0])[1] == "113", "type mtextur ID 113");
				Assert.True(parts[0].sharedMaterials[1].GetTexture("_BumpMap") is Texture2D);
			}
		}

		// E3: a slot chosen from the list is highlighted; a material of the model's library goes on
		// the chosen slots; slots are chosen by their material too; closing ends the selection and
		// keeps what was assigned.
		[Fact]
		public void AssignerSelectsSlotsByListOrMaterialAndSwitchesLibraries()
		{
			using (AppScene app = OpenMaterialTool(out Renderer[] parts))
			{
				app.Console("type Dropdown Wand");
				Renderer highlight = parts[0].transform.Find(PaintHighlight.OverlayName).GetComponent<Renderer>();
				Assert.Equal(new[] { MaterialAssigner_UI.Instance.HighlightMaterial, MaterialAssigner_UI.Instance.InvisibleMaterial }, highlight.sharedMaterials);
				Assert.Contains("Dropdown2  [Dropdown \"mtextur\" of \"mtextur|Features|3D Modell|Favoriten\"]", EngineConsole.Tree());

				app.Console("type Dropdown2 3D Modell", "click klinker", "type Dropdown Ziegel", "click klinker", "type Dropdown Sockel", "click glas");
				Assert.Equal(new[] { "klinker", "glas" }, Slots(parts[0]));
				Assert.Equal(new[] { "klinker" }, Slots(parts[1]));

				string tree = app.Console("click ImageButton 2/Select", "tree");
				Assert.Contains("Dropdown  [Dropdown \"2 Flächen ausgewählt\"", tree);
				Assert.Contains("Label  \"klinker\"", tree);

				app.Console("click ToolConfigPanel/Content/Close");
				EngineLoop.Update();
				Assert.Null(parts[0].transform.Find(PaintHighlight.OverlayName));
				Assert.DoesNotContain("Auswahl:", EngineConsole.Tree());
				Assert.Equal(new[] { "klinker", "glas" }, Slots(parts[0]));
			}
		}
	}
}
