/*
 * Tests the image tour and the project links of a sample project loaded into a fresh TestScene.
 * The first test reads the tour built from the entered model's named images, moves its navigator
 * and counts the applied moves, then enters the second model and imports the images again. The
 * second test opens links to the project, to one of its models and to another version through
 * ProjectLinkHelper.
 */
using System.Linq;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.ImageTour;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class ImageTourTests
	{
		/// <summary>
		/// Keeps only each location's geometry file name, so the assertions hold whatever folder
		/// the images sit in; the order is that of Locations.Values.
		/// </summary>
		static string[] TourImages(ImageTourData tour)
		{
			return tour.Locations.Values.Select(l => System.IO.Path.GetFileName(l.GetGeometry().GetFileName())).ToArray();
		}

		[Fact]
		public void NamedImagesOfTheEnteredModelMakeTheTourThatIsNavigated()
		{
			using (new TestScene())
			{
				ProjectInstance instance = SampleProject.Load();
				ProjectController project = instance.GetProjectController();
				Assert.Equal(new[] { "Img0000.png", "Img0001.png" }, TourImages(project.ImageTourGenerator.GetTour()));

				ImageTourNavigator navigator = project.ImageTourNavigation.GetNavigator();
				Assert.True(project.ImageTourNavigation.GetHasValidLocation());
				Assert.Equal(project.ImageTourGenerator.GetTour().Locations.Keys[0], navigator.GetCurrentLocationId());
				int applied = 0;
				project.ImageTourNavigation.OnApplyLocation += () => applied++;
				Id<ImageLocationId> second = navigator.GetTourData().Locations.Keys[1];
				Assert.True(navigator.SetCurrentLocation(second));
				Assert.Equal(second, navigator.GetCurrentLocationId());
				// An id outside the tour is refused; applied is still 1 afterwards, so only the
				// accepted move raised OnApplyLocation.
				Assert.False(navigator.SetCurrentLocation(new Id<ImageLocationId>(999)));
				Assert.Equal(1, applied);

				// Entering the other model rebuilds the tour from its images, a moment later.
				Assert.True(SampleProject.Run(project.ModelToggler.EnterModel(instance.GetModelControllers()[1])));
				// The rebuild comes a moment after the model is entered, so frames run for 0.4 s
				// before the tour is read.
				EngineLoop.RunFor(0.4f);
				Assert.Equal(new[] { "Img0100.png" }, TourImages(project.ImageTourGenerator.GetTour()));
				Assert.Same(navigator, project.ImageTourNavigation.GetNavigator());
				Assert.Equal(navigator.GetTourData().Locations.Keys[0], navigator.GetCurrentLocationId());

				// Imported again, the images replace the layers and geometry of the first import.
				ProjectDatabase database = project.GetProjectDatabase();
				// Counted before the second import; equal counts afterwards show the import
				// replaced the earlier entries instead of adding to them.
				int layers = database.PlacementLayers.Count;
				int geometry = database.ImageGeometry.Count;
				NamedImageImporter.LoadImagesIntoDatabase(instance);
				Assert.Equal(layers, database.PlacementLayers.Count);
				Assert.Equal(geometry, database.ImageGeometry.Count);
			}
		}

		[Fact]
		public void ProjectModelAndImageLinksAreOpened()
		{
			using (new TestScene())
			{
				ProjectInstance instance = SampleProject.Load();
				ProjectInstanceMetadata metadata = SampleProject.Metadata();

				Assert.True(ProjectLinkHelper.Instance.OpenLink(metadata.ToProjectLink().ToString()));
				Assert.Same(instance, ProjectFocus.Instance.GetFocussedProject());

				ModelController second = instance.GetModelControllers()[1];
				// The model link targets the second model through its connection id.
				ProjectLink modelLink = new ProjectLink(metadata.Id, metadata.Version, ProjectLinkType.Model, (long)second.GetConnectionId());
				Assert.True(ProjectLinkHelper.Instance.OpenLink(modelLink.ToString()));
				Assert.True(EngineLoop.RunUntil(() => second.ModelGeometry.GetIsSpawned(), 5f));

				// Same project id but the Approval version, which the test expects to be refused.
				ProjectLink otherVersion = new ProjectLink(metadata.Id, ProjectVersionType.Approval, ProjectLinkType.Project, 0L);
				Assert.False(ProjectLinkHelper.Instance.OpenLink(otherVersion.ToString()));
			}
		}
	}
}
