using System.Linq;
using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.ImageTour;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	/// <summary>The tabs of a project entered from the program's start (the sample project Seeblick).</summary>
	public class ProjectTabsTests
	{
		static AppScene EnterSeeblick()
		{
			AppScene app = WorldTests.LoggedIn(Backend.Anna, Backend.AnnaPassword);
			WorldTests.Enter(app, "Seeblick");
			return app;
		}

		/// <summary>A toggle row of the config panel as the console shows it, on or off.</summary>
		static string Row(bool on, string label)
		{
			return "Toggle  [Toggle " + (on ? "on" : "off") + "]\n            Icon  \"" + (on ? "\\uF192" : "\\uF111") + "\"\n            Label  \"" + label + "\"";
		}

		static ProjectInstance Project()
		{
			return ProjectFocus.Instance.GetFocussedProject();
		}

		// C3: the models tab lists the models with the entered one on; picking the other enters
		// it from the model bundle.
		[Fact]
		public void ModelsTabEntersTheOtherModel()
		{
			using (AppScene app = EnterSeeblick())
			{
				string shown = app.Console("click Konfigurieren", "click ToolPanelTarget_Minor/Modelle", "tree");
				Assert.Contains(Row(true, "Bestand"), shown);
				Assert.Contains(Row(false, "Neubau"), shown);

				ModelController[] models = Project().GetModelControllers().Values.ToArray();
				app.Console("click Neubau");
				Assert.True(EngineLoop.RunUntil(() => models[1].ModelGeometry.GetIsSpawned() && !models[0].ModelGeometry.GetIsSpawned(), 5f));
				Assert.Equal("model01", models[1].ModelGeometry.SpawnedObject.transform.GetChild(0).name);
				Assert.Contains(Row(true, "Neubau"), app.Console("click ToolPanelTarget_Minor/Modelle", "tree"));
			}
		}

		// C4: the layers tab lists the entered model's layers by group with their states; a layer
		// of a linked group switches its sibling off.
		[Fact]
		public void LayersTabTogglesLinkedLayers()
		{
			using (AppScene app = EnterSeeblick())
			{
				string shown = app.Console("click Konfigurieren", "click ToolPanelTarget_Minor/Ebenen", "tree");
				Assert.Contains("Title  \"Varianten\"", shown);
				Assert.Contains(Row(true, "Variante A"), shown);
				Assert.Contains(Row(false, "Variante B"), shown);
				Assert.Contains("Title  \"Ausstattung\"", shown);
				Assert.DoesNotContain("Erdgeschoss", shown);

				shown = app.Console("click Variante B", "tree");
				Assert.Contains(Row(false, "Variante A"), shown);
				Assert.Contains(Row(true, "Variante B"), shown);
				bool[] spawned = Project().GetLayerControllers().Values.Take(2).Select(layer => layer.LayerGeometry.GetIsSpawned()).ToArray();
				Assert.Equal(new[] { false, true }, spawned);
			}
		}

		// C6: the images tab shows the tour of the entered model in the vertical panel, also when
		// the public user enters the project whose preview was shown before; an image picked there
		// becomes the tour's place; hiding closes the panel.
		[Fact]
		public void ImagesTabShowsAndNavigatesTheTour()
		{
			using (AppScene app = new AppScene())
			{
				WorldTests.Enter(app, "Seeblick", "Betreten", "Alle Projekte");
				string shown = app.Console("click Bilder", "tree");
				Assert.Contains("Label  \"Img0000\"", shown);
				Assert.Contains("Label  \"Img0001\"", shown);
				Assert.DoesNotContain("Img0100", shown);

				ImageTourNavigator navigator = Project().GetProjectController().ImageTourNavigation.GetNavigator();
				app.Console("click Img0001");
				Assert.Equal(navigator.GetTourData().Locations.Keys[1], navigator.GetCurrentLocationId());
				Assert.DoesNotContain("Img0000", app.Console("click Bilder ausblenden", "tree"));
			}
		}

		// C7: the vistas tab lists the vistas; one picked puts the camera there and the character
		// panel names it; the panel's next button goes on to the next one.
		[Fact]
		public void VistasTabMovesToAVista()
		{
			using (AppScene app = EnterSeeblick())
			{
				string shown = app.Console("click Standpunkte", "tree");
				Assert.Contains("Text  \"Wählen Sie zwischen verschiedenen Standpunkten im Projekt\"", shown);
				Assert.Contains("Label  \"Standpunkt 2\"", shown);

				shown = app.Console("click Standpunkt 2", "tree");
				Assert.Contains("Label_Text  \"Standpunkt 2\"", shown);
				IVistaInstance second = VistaLocationAdmin.Instance.GetAvaillableVistas()[1];
				Assert.Same(second, VistaLocationAdmin.Instance.GetActiveVista());
				Assert.True(Vector3.Distance(second.GetCameraLocation().position, CameraAdmin.Instance.GetMainCamera().transform.position) < 0.01f);

				Assert.Contains("Label_Text  \"Standpunkt 1\"", app.Console("click Next_Button", "tree"));
			}
		}
	}
}
