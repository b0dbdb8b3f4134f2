/*
 * Loads the staged sample project and checks which placeables (features, cuts, vistas) are spawned
 * for the entered model and its enabled placement layers, and that the entered model's cuts reach
 * the cutout shader's global arrays. Each test runs inside a TestScene that is disposed when the
 * using block ends. The first test stages the feature library in the cache before loading the
 * project. Layer toggles and model entry are only checked after EngineLoop.Update or
 * EngineLoop.RunFor lets frames pass.
 */
using System.IO;
using System.Linq;
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchDALMERA.Resource.Feature;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Character.Vista;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class PlaceableTests
	{
		/// <summary>The shared feature library as Resources.DownloadFeatures leaves it in the cache.</summary>
		static void StageFeatures()
		{
			// Writes a feature index and a feature bundle into the cache. The index lists feature
			// IDs 1 and 2 and one base material, and the bundle lists the same asset paths. The
			// bundle's folder is created first because File.WriteAllText does not create missing
			// folders.
			string index = PathsLocal.GetCACHE() + ResourcePath.GetFeatureIndex();
			string bundle = PathsLocal.GetCACHE() + ResourcePath.GetFeatureBundle();
			Directory.CreateDirectory(Path.GetDirectoryName(bundle));
			File.WriteAllText(index, "{ \"NextFeatureID\": 3, \"NextMatID\": 1, \"Features\": [ { \"ID\": 1, \"Path\": \"assets/features/bank.prefab\" }, { \"ID\": 2, \"Path\": \"assets/features/baum.prefab\" } ], \"BaseMaterials\": [ { \"ID\": 0, \"Path\": \"assets/materials/putz.mat\" } ] }");
			File.WriteAllLines(bundle, new[] { "UnityFS", "assets/features/bank.prefab", "assets/features/baum.prefab", "assets/materials/putz.mat" });
		}

		/// <summary>
		/// FindObjectsOfType only returns active objects, so a placeable whose object was
		/// deactivated is not counted.
		/// </summary>
		static T[] Placed<T>() where T : Component
		{
			return Object.FindObjectsOfType<T>();
		}

		[Fact]
		public void PlaceablesStandOnTheEnabledPlacementLayers()
		{
			using (new TestScene())
			{
				StageFeatures();
				ProjectInstance instance = SampleProject.Load();
				ProjectController project = instance.GetProjectController();

				// Model 0 is entered: the feature on the model, the one on layer Möbel, both cuts, both vistas.
				Assert.Equal(new[] { "bank(Clone)", "baum(Clone)" }, Placed<FeatureInstance>().Select(f => f.ContentTransform.GetChild(0).name).OrderBy(n => n));
				Assert.Equal(2, Placed<CutoutSectionInstance>().Length);
				Assert.Equal(2, Placed<VistaInstance>().Length);
				// The bench's feature is picked by its data path, not by its order in the scene,
				// because FindObjectsOfType gives no fixed order.
				Transform bank = Placed<FeatureInstance>().First(f => f.PlaceableData.Path.Contains("bank")).transform;
				Assert.Equal("Features", bank.parent.name);
				Assert.True(Vector3.Distance(new Vector3(2f, 0f, 3f), bank.position) < 0.001f);

				// Layer key 2 is Möbel, the layer that holds the tree feature. Toggling it off
				// leaves only the feature on the model, so the count goes from 2 to 1 after one
				// frame.
				project.LayerToggler.ToggleLayer(instance.GetLayerControllers().Keys[2]);
				EngineLoop.Update();
				Assert.Single(Placed<FeatureInstance>());

				// Model 1 has no features and no cuts. Its single vista is the default one the
				// database gives a model without vistas.
				Assert.True(SampleProject.Run(project.ModelToggler.EnterModel(instance.GetModelControllers()[1])));
				EngineLoop.Update();
				Assert.Empty(Placed<FeatureInstance>());
				Assert.Empty(Placed<CutoutSectionInstance>());
				Assert.Single(Placed<VistaInstance>());
			}
		}

		[Fact]
		public void CutsOfTheEnteredModelAreGivenToTheCutoutShader()
		{
			using (new TestScene())
			{
				ProjectInstance instance = SampleProject.Load();
				EngineLoop.RunFor(0.1f);

				// Index 0 is the entered model's cut group and is enabled (0). Every other group
				// is disabled (1).
				float[] disabled = Shader.GetGlobalFloatArray("GroupDisabled");
				Assert.Equal(0f, disabled[0]);
				Assert.All(disabled.Skip(1), d => Assert.Equal(1f, d));
				// The first two planes are the two cuts of model 0's group. The third slot is
				// unused and stays zero.
				Vector4[] planes = Shader.GetGlobalVectorArray("CutPlane00");
				Assert.True(Vector4.Distance(new Vector4(0f, 4f, 0f, -1f), planes[0]) < 0.001f);
				Assert.True(Vector4.Distance(new Vector4(8f, 2f, -1f, 0f), planes[1]) < 0.001f);
				Assert.Equal(Vector4.zero, planes[2]);

				Assert.True(SampleProject.Run(instance.GetProjectController().ModelToggler.EnterModel(instance.GetModelControllers()[1])));
				EngineLoop.RunFor(0.1f);
				// After entering model 1, group 0 is disabled as well.
				Assert.Equal(1f, Shader.GetGlobalFloatArray("GroupDisabled")[0]);
			}
		}
	}
}
