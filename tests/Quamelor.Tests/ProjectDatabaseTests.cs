/*
 * Converts the staged sample project's ModelData.json into a ProjectDatabase with
 * ModelDatabaseConverter, reading from the cache with the sample's metadata. The tests check model
 * and layer names, the layers' parents and groups, scale, geodata, material assignments, placement
 * layers and placeables. They also check the default vista added for a model without vistas, and
 * that a missing or truncated file gives an empty database rather than null.
 */
using System.IO;
using System.Linq;
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class ProjectDatabaseTests
	{
		/// <summary>
		/// Every test converts from the same cache folder. The result depends only on what the test
		/// staged or overwrote there beforehand.
		/// </summary>
		static ProjectDatabase Convert()
		{
			return ModelDatabaseConverter.LoadFromModelDatabase(PathsLocal.GetCACHE(), SampleProject.Metadata());
		}

		[Fact]
		public void ModelDataJsonBecomesTheProjectDatabase()
		{
			using (new TestScene())
			{
				SampleProject.Stage();
				ProjectDatabase db = Convert();

				Assert.Equal(new[] { "Bestand", "Neubau" }, db.ModelConnections.Values.Select(m => db.Infos.GetId(m.InfoId).DisplayName));
				Assert.Equal(new[] { "Variante A", "Variante B", "Möbel", "Erdgeschoss" }, db.LayerConnections.Values.Select(l => db.Infos.GetId(l.InfoId).DisplayName));
				Assert.Equal(new[] { true, false, false }, db.LayerGroups.Values.Select(g => g.IsLinked));
				Id<ConnectionId> model0 = db.ModelConnections.Keys[0];
				// Layers 0–2 belong to model 0 and layer 3 to model 1.
				Assert.Equal(new[] { model0, model0, model0, db.ModelConnections.Keys[1] }, db.LayerConnections.Values.Select(l => l.ParentModel));
				// Variante B is in group 0, the one group marked linked.
				Assert.Equal(db.LayerGroups.Keys[0], db.LayerConnections.Values.ElementAt(1).GroupId);
				// The model's dataslot is looked up with the model connection's ID cast to long,
				// so both share the same number.
				Assert.Equal(0.01f, db.ModelDataslots[new Id<DataslotId>((long)model0)].TransformData.ScaleImport.x, 5);
				Assert.Equal(8.5417, db.ProjectDataslot.GeoData.Longitude, 4);
				Assert.Equal("Putz", db.ProjectDataslot.MaterialAssignments["Wand"]);
				Assert.Equal(6, db.PlacementLayers.Count);

				// Features on the model and on layer 02, both cuts in one group, and vistas in metres.
				Assert.Equal(new Vector3(2f, 0f, 3f), db.FeaturePositions.MeshPositions.Values[0].RootTransform.Position);
				Assert.Equal(2, db.CutoutPositions.MeshPositions.Count);
				Assert.Single(db.CutoutPlaceableData.Values);
				// Three vistas: the two of model 0 and the default vista added for model 1.
				Assert.Equal(3, db.VistaPositions.MeshPositions.Count);
				Assert.Equal(3, db.VistaPlaceableData.Count);
			}
		}

		[Fact]
		public void AModelWithoutVistasGetsTheDefaultVista()
		{
			using (new TestScene())
			{
				SampleProject.Stage();
				ProjectDatabase db = Convert();

				// The default vista is the last one. Its placement layer targets model 1's
				// dataslot, and it stands 20 up.
				MeshPlaceablePosition vista = db.VistaPositions.MeshPositions.Values.Last();
				Assert.Equal(db.ModelConnections.Values[1].DataslotId, db.PlacementLayers[vista.PlacementLayerId].SelectedDataslotIds[PlacementTargetType.Model][0]);
				Assert.Equal(new Vector3(0f, 20f, 0f), vista.RootTransform.Position);
				Assert.True(Vector3.Distance(new Vector3(-175f, 120f, 0f), vista.ContentTransform.Position) < 0.001f);
			}
		}

		[Fact]
		public void MissingModelDataGivesAnEmptyDatabaseAndABrokenOneIsRefused()
		{
			using (new TestScene())
			{
				// No file is staged yet, so the conversion still returns a database, with no
				// models.
				ProjectDatabase missing = Convert();
				Assert.NotNull(missing);
				Assert.Equal(0, missing.ModelConnections.Count);

				SampleProject.Stage();
				// Overwrites the staged file with JSON cut off after a property name. The result
				// is empty, and no default vista is added either.
				File.WriteAllText(SampleProject.ProjectFolder + "/ModelData.json", "{ \"Models\": [ { \"Name\": ");
				ProjectDatabase broken = Convert();
				Assert.Equal(0, broken.ModelConnections.Count);
				Assert.Equal(0, broken.VistaPositions.MeshPositions.Count);
			}
		}
	}
}
