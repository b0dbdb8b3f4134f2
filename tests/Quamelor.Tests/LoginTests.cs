using System.IO;
using Prirevo.AccountUtil;
using Quamelor.BaseDALMERA;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class LoginTests
	{
		/// <summary>Not the first start: the setup marker stands, so the settings are kept.</summary>
		static void NotFirstStart()
		{
			File.WriteAllText(PathsLocal.GetRootQuamelor() + "/setup.done", "");
		}

		// A3: a saved login logs in at the start; the region map shows the account, and its open
		// share requests open the message window.
		[Fact]
		public void StartsWithTheSavedLogin()
		{
			using (AppScene app = WorldTests.LoggedIn(Backend.Anna, Backend.AnnaPassword))
			{
				Assert.Equal(Backend.Anna, Account.GetLoggedInUserMail());
				string shown = app.Console("tree");
				Assert.Contains("Label  \"AB | Berg Archite...\"", shown);
				Assert.Contains("Title  \"Sie haben unbeantwortete Teilen-Anfragen\"", shown);
			}
		}

		// A3: a login kept without its password asks at the start to log in again, with the e-mail
		// locked; the start waits, and logging in lets it go on to the region map.
		[Fact]
		public void AsksToLogInAgainWhenTheSessionWasNotKept()
		{
			using (AppScene app = new AppScene(() =>
			{
				NotFirstStart();
				PlayerPrefs.SetString(Account.LoadedUsernameKey, Backend.Anna);
			}, false))
			{
				Assert.True(EngineLoop.RunUntil(() => app.Console("tree").Contains("[InputField \"anna.berg@company.example\", locked]"), 30f));
				Assert.Contains("Title  \"verbindet\"", app.Console("tree"));
				app.Console("type Passwort " + Backend.AnnaPassword, "click ja");
				Assert.True(EngineLoop.RunUntil(AppScene.GetStarted, 30f));
				Assert.Equal(Backend.Anna, Account.GetLoggedInUserMail());
			}
		}

		// A4: the login panel refuses a wrong password; with an empty e-mail it logs in the public
		// user, as the account's login does without a name; it logs in and keeps the login when
		// asked to; the account tab shows the account and logs out again.
		[Fact]
		public void LogsInStaysLoggedInAndLogsOut()
		{
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("click anmelden", "type E-Mail " + Backend.Anna, "type Passwort falsch", "click ja", "wait 0.5", "tree");
				Assert.Contains("Title  \"Ungültige Angaben\"", shown);
				Assert.Contains("support@product.example", shown);
				Assert.True(Account.GetIsPublicUser());

				shown = app.Console("click erneut versuchen", "type Passwort " + Backend.AnnaPassword, "click ja", "wait 0.5", "tree");
				Assert.Contains("Title  \"Sie wurden erfolgreich angemeldet\"", shown);
				Assert.True(Account.GetIsPublicUser());

				shown = app.Console("click speichern", "click anmelden", "type E-Mail " + Backend.Anna, "type Passwort " + Backend.AnnaPassword, "click angemeldet bleiben", "click ja", "wait 0.5", "tree");
				Assert.Contains("Title  \"Sie wurden erfolgreich angemeldet\"", shown);
				Assert.Equal(Backend.Anna, Account.GetLoggedInUserMail());
				Assert.True(Account.GetHasSavedLogin());

				shown = app.Console("click speichern", "click Benutzerkonto", "tree");
				Assert.Contains("Title  \"Anna Berg\"", shown);
				shown = app.Console("click abmelden", "wait 0.5", "tree");
				Assert.Contains("Title  \"Sie wurden erfolgreich abgemeldet\"", shown);
				Assert.True(Account.GetIsPublicUser());
				Assert.False(Account.GetHasSavedLogin());
			}
		}
	}
}
