/*
 * Loads the feature catalogue once, lazily, on whichever getter is called first. SetUp reads the
 * JSON index from the local cache to fill a FeatureDatabase with feature IDs and prefab paths. It
 * loads the asset bundle if that file exists and takes the base materials from it into a
 * MaterialLibrary. GetPrefab later loads each prefab from that same bundle by the feature's Path.
 */
using System.IO;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Materials;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Painter;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Resource.Feature
{
	/// <summary>
	/// The shared feature library, read once from the cached feature index (features by ID and
	/// prefab Path, base materials by ID and Path) and the feature bundle. Without the index the
	/// library is empty.
	/// </summary>
	public class FeatureLibrary : MonoBehaviour
	{
		private static FeatureLibrary _inst;

		public static FeatureLibrary Instance
		{
			get
			{
				// The first check finds an instance already in the scene; the second creates one
				// on a new GameObject only if there is none.
				if (!_inst)
				{
					_inst = FindObjectOfType<FeatureLibrary>();
				}
				if (!_inst)
				{
					_inst = new GameObject(typeof(FeatureLibrary).ToString()).AddComponent<FeatureLibrary>();
				}
				return _inst;
			}
		}

		protected bool IsSetUp = false;
		private FeatureDatabase Data;
		private MaterialLibrary Materials;
		private AssetBundle Bundle;

		public FeatureDatabase GetData()
		{
			SetUp();
			return Data;
		}

		public MaterialLibrary GetMaterials()
		{
			SetUp();
			return Materials;
		}

		/// <summary>
		/// The prefab of a feature; null when the bundle lacks it.
		/// </summary>
		public GameObject GetPrefab(FeaturePlaceableData feature)
		{
			SetUp();
			if (Bundle == null || feature == null)
			{
				return null;
			}
			return Bundle.LoadAsset<GameObject>(feature.Path);
		}

		public void SetUp()
		{
			if (IsSetUp)
			{
				return;
			}
			// The flag is set before anything is read, so later calls return at once, even when
			// the index was missing and the early return left the library empty.
			IsSetUp = true;
			Data = ScriptableObject.CreateInstance<FeatureDatabase>();
			Materials = ScriptableObject.CreateInstance<MaterialLibrary>();
			Materials.LibraryName = "Features";

			string indexPath = PathsLocal.GetCACHE() + ResourcePath.GetFeatureIndex();
			string bundlePath = PathsLocal.GetCACHE() + ResourcePath.GetFeatureBundle();
			if (!File.Exists(indexPath))
			{
				DBug.Log("No feature index: " + indexPath, "Quamelor.ArchDALMERA.Resource.Feature.FeatureLibrary::SetUp", VerbosityLevel.Warning);
				return;
			}
			JSONNode index = JSONNode.LoadFromFile(indexPath);
			if (File.Exists(bundlePath))
			{
				// The bundle is optional. Without it, features are still listed from the index,
				// but GetPrefab returns null and no base material loads.
				Bundle = AssetBundle.LoadFromFile(bundlePath);
			}

			for (int i = 0; i < index["Features"].Count; i++)
			{
				Id<PlaceableDataId> id = new Id<PlaceableDataId>(index["Features"][i]["ID"].AsLong);
				// If an ID appears twice in the index, the first entry and its Path are kept and
				// the later one is skipped.
				if (Data.FeaturePlaceableData.ContainsKey(id))
				{
					DBug.Log("Feature index holds ID twice: " + id, "Quamelor.ArchDALMERA.Resource.Feature.FeatureLibrary::SetUp", VerbosityLevel.Warning);
					continue;
				}
				Data.FeaturePlaceableData.Add(id);
				Data.FeaturePlaceableData.GetId(id).Path = index["Features"][i]["Path"];
			}

			for (int i = 0; i < index["BaseMaterials"].Count; i++)
			{
				// An entry whose material cannot be loaded from the bundle is dropped without a
				// warning.
				Material material = Bundle == null ? null : Bundle.LoadAsset<Material>(index["BaseMaterials"][i]["Path"]);
				if (material != null)
				{
					Materials.Materials.Add(new IdMaterial(material, new Id<GeometryId>(index["BaseMaterials"][i]["ID"].AsLong)));
				}
			}
		}
	}
}
