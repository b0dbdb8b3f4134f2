using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class LoadingScreenTests
	{
		// D1: through the start the loading screen shows the title, the phase with its icon and the
		// progress over the host's default background; entering a project it shows the project's
		// phases and moves the progress bar, then the timed "lädt projekt"; it closes when the last
		// loading stops.
		[Fact]
		public void ShowsTheStartsAndAProjectsLoading()
		{
			using (AppScene app = new AppScene(null, false))
			{
				string shown = null;
				Assert.True(EngineLoop.RunUntil(() => (shown = app.Console("tree")).Contains("Phase  \"\\uF400 features\""), 30f));
				Assert.Contains("Title  \"lädt\"", shown);
				Assert.Contains("Progress  \"100 %\"", shown);
				LoadingScreen screen = (LoadingScreen)BaseLoadingScreen.Instance;
				Assert.Equal(1920, screen.BackgroundImage.texture.width);
				Assert.Equal(1920f / 1080f, screen.AspectRatioBackground.aspectRatio, 3);
				Assert.True(EngineLoop.RunUntil(AppScene.GetStarted, 30f));
				Assert.DoesNotContain("Progress  \"", app.Console("tree"));

				app.Console("click Projekte", "click Alle Projekte", "click Seeblick", "wait 0.3", "click Betreten");
				Assert.True(EngineLoop.RunUntil(() => (shown = app.Console("tree")).Contains("Phase  \"\\uF6E3 lädt live version\""), 30f));
				Assert.Contains("Progress  \"60 %\"", shown);
				Assert.Equal(0.6f, screen.ProgressFill.anchorMax.x);
				Assert.True(EngineLoop.RunUntil(() => app.Console("tree").Contains("Title  \"lädt projekt\""), 30f));
				Assert.True(EngineLoop.RunUntil(() => !app.Console("tree").Contains("Progress  \""), 30f));
				Assert.True(ProjectFocus.Instance.GetHasFocussedProject());
			}
		}
	}
}
