/*
 * Loads the staged sample project into a layer configuration and toggles its first three layers by
 * key order. Disabling the first layer turns the second off too, while enabling the first after
 * the second leaves the second off.
 */
using System.Linq;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA.Data;
using Xunit;

namespace Quamelor.Tests
{
	public class LayerTests
	{
		[Fact]
		public void OnlyEnablingALayerOfALinkedGroupIsExclusive()
		{
			using (new TestScene())
			{
				SampleProject.Stage();
				ProjectDatabase db = ModelDatabaseConverter.LoadFromModelDatabase(Quamelor.BaseDALMERA.PathsLocal.GetCACHE(), SampleProject.Metadata());
				ProjectLayerConfiguration configuration = new ProjectLayerConfiguration(db);
				IdList<ConnectionId> layers = db.LayerConnections.Keys;

				configuration.EnDisableLayer(layers[0], false);
				Assert.False(configuration.GetLayerEnabled(layers[0]));
				Assert.False(configuration.GetLayerEnabled(layers[1]));

				// Enabling the second layer and then the first turns the second off again, while
				// the third stays enabled.
				configuration.EnDisableLayer(layers[1], true);
				configuration.EnDisableLayer(layers[0], true);
				Assert.True(configuration.GetLayerEnabled(layers[0]));
				Assert.False(configuration.GetLayerEnabled(layers[1]));
				Assert.True(configuration.GetLayerEnabled(layers[2]));
			}
		}
	}
}
