using System.Linq;
using Prirevo.AccountUtil;
using Prirevo.WeblinkUtil;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using StandIn.Server;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class AccountTests
	{
		[Fact]
		public void PingFindsTheServerAndMissesItWhenItIsStopped()
		{
			using (new TestScene())
			{
				Backend.Start();
				CallbackData<bool> reachable = new CallbackData<bool>();
				Backend.Run(Prirevo.DataUtil.Database.PingDatabase(reachable.SetData));
				Assert.True(reachable.GetData());

				using (StandInServer stopped = new StandInServer())
				{
					// The backend is pointed at a server that is then stopped, so its address no
					// longer answers and the ping reports false into the same holder.
					Backend.PointAt(stopped.Start());
					stopped.Stop();
					Backend.Run(Prirevo.DataUtil.Database.PingDatabase(reachable.SetData));
					Assert.False(reachable.GetData());
				}
			}
		}

		[Fact]
		public void AutoLoginTakesTheSavedLoginElseThePublicUser()
		{
			using (new TestScene())
			{
				Backend.Start();
				int switches = 0;
				// Counts the account switches: the public login, Anna's saved login and the
				// fall-back to the public user make three.
				Raise counter = () => switches++;
				Account.OnAccountSwitchedDelegate += counter;
				try
				{
					Backend.Run(Account.Login());
					Assert.True(Account.GetIsPublicUser());
					// The session cookie is the Set-Cookie value less "; Path=/; HttpOnly".
					Assert.Matches("^SESSION=[0-9a-f]{32}$", Account.GetCookie());

					PlayerPrefs.SetString(Account.SavedUsernameKey, Backend.Anna);
					PlayerPrefs.SetString(Account.SavedPasswordKey, Backend.AnnaPassword);
					Backend.Run(Account.Login());
					Assert.True(Account.GetIsLoggedIn());
					Assert.Equal(Backend.Anna, Account.GetLoggedInUserMail());

					// A wrong saved password makes Login fall back to the public user.
					PlayerPrefs.SetString(Account.SavedPasswordKey, "veraltet");
					Backend.Run(Account.Login());
					Assert.True(Account.GetIsPublicUser());
					Assert.Equal(3, switches);
				}
				finally
				{
					// Removed in finally so a failed assertion leaves no handler on the static
					// delegate for the next test.
					Account.OnAccountSwitchedDelegate -= counter;
				}
			}
		}

		[Fact]
		public void AccountDetailsAndTheAccountCalls()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				AccountData anna = Account.GetLoggedInAccountDetails();
				Assert.Equal("Anna Berg", anna.GetName());
				Assert.Equal(Organization.DorroLix, anna.GetOrganization());
				// The public group (id 1) is left out of the account's groups.
				Assert.Equal(new[] { "Planungsteam Seeblick" }, anna.GetGroups().Select(pair => pair.Value.GetName()));
				Assert.False(anna.GetIsAdmin());

				JSONNode found = JSONNode.Parse(Backend.Answer(callback => Account.Find(callback, lastName: "berg")));
				Assert.Equal(Backend.Anna, (string)found["data"][0]["email"]);
				Assert.Equal(1, found["data"].Count);

				JSONNode registered = Backend.Json(Backend.Send(AccountRequests.Register("{\"email\":\"neu@company.example\",\"password\":\"neu-1\",\"firstName\":\"Nina\",\"lastName\":\"Neu\"}")));
				string id = registered["id"];
				Assert.Equal("Neumann", (string)Backend.Json(Backend.Send(AccountRequests.Edit(id, "{\"lastName\":\"Neumann\"}")))["lastName"]);
				Assert.Equal(200, Backend.Send(AccountRequests.SetPassword(id, "neu-2", Backend.AnnaPassword)).responseCode);
				// A successful login answers a JSON object and switches the logged-in account, so
				// the edited last name is read back.
				Assert.StartsWith("{", Backend.LogIn("neu@company.example", "neu-2"));
				Assert.Equal("Neumann", Account.GetLoggedInUserLastName());

				Backend.Send(AccountRequests.Delete(id));
				// Once the account is deleted, its login answer starts with the failure text.
				Assert.StartsWith(Account.LoginFailedString, Backend.LogIn("neu@company.example", "neu-2"));
			}
		}

		[Fact]
		public void TokenLinkOpensTheWebPortalPage()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				Backend.Run(Weblink.OpenProject(new Id<ProjectId>(1)));
				Assert.Matches(@"^http://web\.staging\.example/#/token/[0-9a-f]{32}\?redirectTo=/intern/projects/1$", Application.LastOpenedURL);
			}
		}
	}
}
