/*
 * Drives the app through console commands to check the option menu's support screens, the contact
 * form and the app reset. The first test logs in, points the mail pickup variable at a folder
 * under the data root, walks the Frage, Feedback and Problem screens, sends the form and reads the
 * mails from that folder. The second test starts without a login, checks the menu and its cancel,
 * then resets the app and checks that a stored preference and the cached projects are gone and a
 * quit was requested.
 */
using System;
using System.IO;
using System.Linq;
using Quamelor.BaseDALMERA;
using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class HelpMenuTests
	{
		// D5: the option menu's support: problem, question and feedback screens; the contact form
		// sends a logged-in user's bug report by mail.
		[Fact]
		public void SendsTheContactFormAsBugReport()
		{
			using (AppScene app = CollaborationTests.StartAs(Backend.Anna, Backend.AnnaPassword).Item1)
			{
				string pickup = Path.Combine(Application.DataRoot, "mails");
				// The test later waits for the mails in this folder, so the variable must be set
				// before the form is sent.
				Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", pickup);
				try
				{
					string shown = app.Console("click Optionen", "click Support", "click Frage", "tree");
					Assert.Contains("Title  \"Frage\"", shown);
					// The hotline shows only as a disabled button under Frage; the Feedback screen
					// must not show it at all.
					Assert.Matches(@"\[Button, disabled\]\n\s+Icon  ""\\uF095""\n\s+Label  ""Hotline: \+00 00 000 00 00""", shown);
					shown = app.Console("click zurück", "click Feedback", "tree");
					Assert.Contains("Title  \"Feedback\"", shown);
					Assert.DoesNotContain("Hotline", shown);
					shown = app.Console("click zurück", "click Problem", "tree");
					Assert.Contains("Title  \"Problem\"", shown);
					Assert.Contains("Placeholder  \"Immer wenn...\"", shown);

					shown = app.Console("click Schreiben Sie uns: support@product.example", "type Immer wenn... ich speichere, stockt die App.", "click senden", "tree");
					Assert.StartsWith("mailto:support@product.example?subject=", Application.LastOpenedURL);
					Assert.Contains("Title  \"Senden erfolgreich!\"", shown);

					// This waits up to 10 seconds for exactly two files: the form mail and a
					// second mail carrying the additional-mail note.
					Assert.True(EngineLoop.RunUntil(() => Directory.Exists(pickup) && Directory.GetFiles(pickup).Length == 2, 10f));
					// Removing quoted-printable soft line breaks and decoding encoded newlines
					// lets the plain Contains checks match text that the encoding split across
					// lines.
					string[] mails = Directory.GetFiles(pickup).Select(path => File.ReadAllText(path).Replace("=\r\n", "").Replace("=0A", "\n")).ToArray();
					// Single fails if no mail or more than one mail holds the typed text.
					string form = mails.Single(mail => mail.Contains("ich speichere, stockt die App."));
					Assert.Contains("To: support@product.example", form);
					Assert.Contains("Reply-To: " + Backend.Anna, form);
					Assert.Contains("Subject: [Action required] Bug report", form);
					Assert.Contains("Reason for this mail: Problem", form);
					Assert.Contains(mails, mail => mail.Contains("You should receive an additional mail"));

					app.Console("click weiter");
					Assert.False(PanelUserFeedback.Instance.ControlledCanvas.IsVisible);
				}
				finally
				{
					// Clearing the variable in finally keeps later tests in the same process from
					// writing mails into this folder.
					Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", null);
				}
			}
		}

		// D6: the option menu's button opens the menu; it leads to support, closes, and resets
		// the app (settings and cache gone, the app quits).
		[Fact]
		public void OptionMenuOpensSupportAndResetsTheApp()
		{
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("click Optionen", "tree", "click Support", "tree");
				Assert.Contains("Title  \"Optionen\"", shown);
				Assert.Contains("Label  \"App zurücksetzen\"", shown);
				Assert.Contains("Text  \"Um welche Art der Anfrage handelt es sich?\\n\"", shown);

				app.Console("click Optionen", "click abbrechen");
				Assert.False(PanelUserFeedback.Instance.ControlledCanvas.IsVisible);

				// The key and the folder are checked first, so their absence after the reset shows
				// that the reset removed them.
				Assert.True(PlayerPrefs.HasKey("OpenQuickToolTabAtStart"));
				string projects = PathsLocal.GetCACHE() + "/Projects";
				Assert.True(Directory.Exists(projects));
				app.Console("click Optionen", "click App zurücksetzen");
				Assert.False(PlayerPrefs.HasKey("OpenQuickToolTabAtStart"));
				Assert.False(Directory.Exists(projects));
				Assert.True(EngineLoop.QuitRequested);
			}
		}
	}
}
