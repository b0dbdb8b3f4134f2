using Prirevo.AccountUtil;
using Prirevo.ProjectUtil;
using Quamelor.BaseDALMERA.UI;
using Quamelor.MilaLin.World;
using Xunit;

namespace Quamelor.Tests
{
	public class StartTests
	{
		// A1: the start runs to the region map with the public user: the first index refresh
		// continues it, the pins of the public projects stand, the loading screen is closed.
		[Fact]
		public void StartsToTheRegionMapWithTheLoadingScreenClosed()
		{
			using (AppScene app = new AppScene())
			{
				string shown = app.Console("tree");
				Assert.Contains("Welt betreten", shown);
				Assert.DoesNotContain("Progress  \"", shown);
				Assert.True(Account.GetIsPublicUser());
				Assert.NotNull(FreeRoamManager.Instance.GetPin(new Quamelor.BaseDALMERA.Data.Id<Quamelor.BaseDALMERA.Data.ProjectId>(1)));
				Assert.Equal(0, BaseLoadingScreen.Instance.GetScreenCount());
			}
		}
	}
}
