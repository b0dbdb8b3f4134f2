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
		public void TogglingALayerOfALinkedGroupSwitchesItsSiblingOff()
		{
			using (new TestScene())
			{
				ProjectInstance instance = SampleProject.Load();
				LayerToggler toggler = instance.GetProjectController().LayerToggler;
				IdList<ConnectionId> layers = instance.GetLayerControllers().Keys;
				bool[] States() { return layers.Select(id => toggler.GetLayerStates()[id]).ToArray(); }
				bool[] Spawned() { return layers.Select(id => instance.GetLayerController(id).LayerGeometry.GetIsSpawned()).ToArray(); }

				// Variante A and B (linked), Möbel; Erdgeschoss belongs to the model not entered.
				Assert.Equal(new[] { true, false, true, false }, States());
				Assert.Equal(2, toggler.GetModelLayersByGroups().Count);

				toggler.ToggleLayer(layers[1]);
				Assert.Equal(new[] { false, true, true, false }, States());
				Assert.Equal(new[] { false, true, true, false }, Spawned());

				// An unlinked group leaves the others alone.
				toggler.ToggleLayer(layers[2]);
				Assert.Equal(new[] { false, true, false, false }, States());
				Assert.Equal(new[] { false, true, false, false }, Spawned());
			}
		}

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

				configuration.EnDisableLayer(layers[1], true);
				configuration.EnDisableLayer(layers[0], true);
				Assert.True(configuration.GetLayerEnabled(layers[0]));
				Assert.False(configuration.GetLayerEnabled(layers[1]));
				Assert.True(configuration.GetLayerEnabled(layers[2]));
			}
		}
	}
}
