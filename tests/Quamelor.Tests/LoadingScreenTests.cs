using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class LoadingScreenTests
	{
		// D1: the loading screen shows title, phase with icon and progress while any loading is open.
		[Fact]
		public void ShowsPhasesAndProgressUntilTheLastLoadingStops()
		{
			using (new TestScene())
			{
				LoadingScreen screen = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
				screen.DefaultBackgrounds = new[] { new Texture2D(1920, 1080) };
				Assert.Same(screen, BaseLoadingScreen.Instance);
				Assert.DoesNotContain("Title  \"", InterfaceScene.Console("tree"));

				BaseLoadingScreen.Instance.StartLoading("Projekt laden", "project");
				BaseLoadingScreen.Instance.StartLoading("Modelle laden", "models");
				BaseLoadingScreen.Instance.AddPhase("Modelle");
				BaseLoadingScreen.Instance.SetPhaseIcon("\uF1B2");
				BaseLoadingScreen.Instance.SetProgress(0.25f);
				string shown = InterfaceScene.Console("tree");
				Assert.Contains("Title  \"Modelle laden\"", shown);
				Assert.Contains("Phase  \"\\uF1B2 Modelle\"", shown);
				Assert.Contains("Progress  \"25 %\"", shown);
				Assert.Equal(0.25f, screen.ProgressFill.anchorMax.x);
				Assert.Same(screen.DefaultBackgrounds[0], screen.BackgroundImage.texture);
				Assert.Equal(1920f / 1080f, screen.AspectRatioBackground.aspectRatio, 3);

				BaseLoadingScreen.Instance.StopLoading("project");
				Assert.Contains("Progress  \"", InterfaceScene.Console("tree"));
				BaseLoadingScreen.Instance.StopLoading("models");
				Assert.Equal(0, BaseLoadingScreen.Instance.GetScreenCount());
				Assert.DoesNotContain("Progress  \"", InterfaceScene.Console("tree"));
			}
		}
	}
}
