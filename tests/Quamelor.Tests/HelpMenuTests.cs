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
		// D5: problem, question and feedback screens; the contact form sends a bug report by mail.
		[Fact]
		public void SendsTheContactFormAsBugReport()
		{
			using (TestScene scene = new TestScene())
			{
				string pickup = Path.Combine(scene.DataRoot, "mails");
				Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", pickup);
				try
				{
					Support.Instance.SetContactDetails("+41 00 000 00 00", "support@example.test");
					HelpMenu.Instance.SetUp(() => "ana@example.test", () => "Ana", () => "Muster");

					string shown = InterfaceScene.Console("call HelpMenu.Open", "click Frage", "tree");
					Assert.Contains("Title  \"Frage\"", shown);
					Assert.Matches(@"\[Button, disabled\]\n\s+Icon  ""\\uF095""\n\s+Label  ""Hotline: \+41 00 000 00 00""", shown);
					shown = InterfaceScene.Console("click zurück", "click Feedback", "tree");
					Assert.Contains("Title  \"Feedback\"", shown);
					Assert.DoesNotContain("Hotline", shown);
					shown = InterfaceScene.Console("click zurück", "click Problem", "tree");
					Assert.Contains("Title  \"Problem\"", shown);
					Assert.Contains("Placeholder  \"Immer wenn...\"", shown);

					shown = InterfaceScene.Console("click Schreiben Sie uns: support@example.test", "type Immer wenn... ich speichere, stockt die App.", "click senden", "tree");
					Assert.StartsWith("mailto:support@example.test?subject=", Application.LastOpenedURL);
					Assert.Contains("Title  \"Senden erfolgreich!\"", shown);

					Assert.True(EngineLoop.RunUntil(() => Directory.Exists(pickup) && Directory.GetFiles(pickup).Length == 2, 10f));
					string[] mails = Directory.GetFiles(pickup).Select(path => File.ReadAllText(path).Replace("=\r\n", "").Replace("=0A", "\n")).ToArray();
					string form = mails.Single(mail => mail.Contains("ich speichere, stockt die App."));
					Assert.Contains("To: support@example.test", form);
					Assert.Contains("Reply-To: ana@example.test", form);
					Assert.Contains("Subject: [Action required] Bug report", form);
					Assert.Contains("Reason for this mail: Problem", form);
					Assert.Contains(mails, mail => mail.Contains("You should receive an additional mail"));

					InterfaceScene.Console("click weiter");
					Assert.False(PanelUserFeedback.Instance.ControlledCanvas.IsVisible);
				}
				finally
				{
					Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", null);
				}
			}
		}

		// D6: the option menu leads to support and settings, and resets the app.
		[Fact]
		public void OptionMenuOpensSupportSettingsAndResetsTheApp()
		{
			using (new TestScene())
			{
				new GameObject("Options").AddComponent<OptionMenuButton>();
				int settingsOpened = 0;
				OptionMenu.Instance.SetUp(() => settingsOpened++);

				string shown = InterfaceScene.Console("call OptionMenuButton.OnClickOpenOptionMenu", "tree", "click Support", "tree");
				Assert.Contains("Title  \"Optionen\"", shown);
				Assert.Contains("Label  \"Einstellungen\"", shown);
				Assert.Contains("Text  \"Um welche Art der Anfrage handelt es sich?\\n\"", shown);

				InterfaceScene.Console("call OptionMenuButton.OnClickOpenOptionMenu", "click Einstellungen");
				Assert.Equal(1, settingsOpened);
				InterfaceScene.Console("call OptionMenuButton.OnClickOpenOptionMenu", "click abbrechen");
				Assert.False(PanelUserFeedback.Instance.ControlledCanvas.IsVisible);

				PlayerPrefs.SetString("Login", "ana");
				string cached = Path.Combine(PathsLocal.GetCACHE(), "preview.png");
				File.WriteAllText(cached, "p");
				InterfaceScene.Console("call OptionMenuButton.OnClickOpenOptionMenu", "click App zurücksetzen");
				Assert.False(PlayerPrefs.HasKey("Login"));
				Assert.False(File.Exists(cached));
				Assert.True(EngineLoop.QuitRequested);
			}
		}
	}
}
