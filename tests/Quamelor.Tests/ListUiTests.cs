using Quamelor.Packages.InterfaceDALMERA;
using Xunit;

namespace Quamelor.Tests
{
	public class ListUiTests
	{
		// D2: a dialog draws the lists the program fills: for a logged-in user the support's problem
		// screen puts its contact form into the right column, which slides in; the next list (back
		// to the support) starts with the column emptied and retracted; the close button calls the
		// dialog's close callback, which hides it. (The tool panels' config panel: D8.)
		[Fact]
		public void DialogSlidesItsRightColumnInAndClosesThroughItsButton()
		{
			using (AppScene app = WorldTests.LoggedIn(Backend.Anna, Backend.AnnaPassword))
			{
				PanelUserFeedback dialog = PanelUserFeedback.Instance;
				string shown = app.Console("click Optionen", "click Support", "click Problem", "tree");
				Assert.Contains("    Right\n      Title  \"Formular\"\n      InputField  [InputField \"\"]\n        Placeholder  \"Immer wenn...\"", shown);
				Assert.True(dialog.ConfigTabAnimation.GetIsShown());

				shown = app.Console("click zurück", "tree");
				Assert.Contains("Title  \"Support\"", shown);
				Assert.DoesNotContain("Formular", shown);
				Assert.False(dialog.ConfigTabAnimation.GetIsShown());

				shown = app.Console("click PanelUserFeedback/Content/Close", "tree");
				Assert.False(dialog.ControlledCanvas.IsVisible);
				Assert.DoesNotContain("Title  \"Support\"", shown);
			}
		}

		// B2's search refuses an empty input: the results are cleared and none are shown, not even a
		// project whose description (its keyword) is empty.
		[Fact]
		public void SearchRefusesAnEmptyInput()
		{
			using (AppScene app = new AppScene(() => Backend.Start().Store.Find("projects", 1)["description"] = ""))
			{
				Assert.Contains("SearchResultEntry(Clone)  [Button]\n        Title  \"Seeblick\"", app.Console("type Projekt suchen Seeb", "wait 0.5", "tree"));
				Assert.DoesNotContain("SearchResultEntry", app.Console("type Projekt suchen", "wait 0.5", "tree"));
			}
		}
	}
}
