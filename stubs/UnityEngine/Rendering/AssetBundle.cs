// Stand-in for the Unity engine's AssetBundle (stubs/UnityEngine): a bundle file is a text file
// whose first line starts with "UnityFS" and whose other lines name its assets, one a line (e.g.
// "assets/prefabs/model00.prefab"). A prefab's line may go on with its parts, each after a "|" as
// the part's name, ":" and the names of its materials split by ",":
//   assets/prefabs/model00.prefab | Fassade: Wand, Sockel | Dach: Ziegel
// Loading an asset gives a blank object of that name: a prefab is a GameObject kept under an
// inactive holder, so that it is out of the scene until it is instantiated, with a child object
// for each part holding a MeshRenderer whose materials are blank ones of those names.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		const string Signature = "UnityFS";

		readonly List<string> AssetNames = new List<string>();
		readonly Dictionary<string, string[]> Parts = new Dictionary<string, string[]>();
		readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();
		GameObject PrefabHolder;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			string[] lines = File.ReadAllLines(path);
			if (lines.Length == 0 || !lines[0].StartsWith(Signature))
			{
				Debug.LogError("Failed to decompress data for the AssetBundle '" + path + "'.");
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileName(path);
			foreach (string[] fields in lines.Skip(1).Select(l => l.Split('|')).Where(f => f[0].Trim() != ""))
			{
				string assetName = fields[0].Trim().ToLowerInvariant();
				bundle.AssetNames.Add(assetName);
				bundle.Parts[assetName] = fields.Skip(1).ToArray();
			}
			LoadedBundles.Add(bundle);
			return bundle;
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest();
			request.assetBundle = LoadFromFile(path);
			request.progress = 1f;
			request.isDone = true;
			return request;
		}

		public string[] GetAllAssetNames()
		{
			return AssetNames.ToArray();
		}

		public bool Contains(string name)
		{
			return Find(name) != null;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, System.Type type)
		{
			string assetName = Find(name);
			if (assetName == null)
			{
				return null;
			}
			if (!Loaded.TryGetValue(assetName, out Object asset))
			{
				asset = MakeAsset(assetName, type);
				if (asset == null)
				{
					return null;
				}
				Loaded[assetName] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (string assetName in AssetNames)
			{
				if (IsOfType(assetName, typeof(T)))
				{
					T asset = LoadAsset<T>(assetName);
					if (asset != null)
					{
						result.Add(asset);
					}
				}
			}
			return result.ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in Loaded.Values)
				{
					DestroyImmediate(asset);
				}
				if (PrefabHolder != null)
				{
					DestroyImmediate(PrefabHolder);
				}
			}
			Loaded.Clear();
			LoadedBundles.Remove(this);
			IsDestroyed = true;
		}

		/// <summary>A full asset path, or a plain name matched against the file names without extension.</summary>
		string Find(string name)
		{
			string lower = name.ToLowerInvariant();
			return AssetNames.FirstOrDefault(a => a == lower)
				?? AssetNames.FirstOrDefault(a => Path.GetFileNameWithoutExtension(a) == lower);
		}

		static bool IsOfType(string assetName, System.Type type)
		{
			string extension = Path.GetExtension(assetName);
			if (type == typeof(GameObject))
			{
				return extension == ".prefab" || extension == ".fbx" || extension == ".obj";
			}
			if (type == typeof(Material))
			{
				return extension == ".mat";
			}
			if (typeof(Texture).IsAssignableFrom(type))
			{
				return extension == ".png" || extension == ".jpg" || extension == ".tga";
			}
			return type == typeof(Object);
		}

		Object MakeAsset(string assetName, System.Type type)
		{
			string assetTitle = Path.GetFileNameWithoutExtension(assetName);
			if (type == typeof(GameObject) || (type == typeof(Object) && IsOfType(assetName, typeof(GameObject))))
			{
				if (PrefabHolder == null)
				{
					PrefabHolder = new GameObject("AssetBundle " + name);
					PrefabHolder.SetActive(false);
				}
				GameObject prefab = new GameObject(assetTitle);
				prefab.transform.SetParent(PrefabHolder.transform, false);
				foreach (string[] part in Parts[assetName].Select(p => p.Split(':')))
				{
					GameObject child = new GameObject(part[0].Trim());
					child.transform.SetParent(prefab.transform, false);
					child.AddComponent<MeshRenderer>().sharedMaterials = part.Skip(1).SelectMany(m => m.Split(',')).Select(m => new Material(Shader.Find("Standard")) { name = m.Trim() }).ToArray();
				}
				return prefab;
			}
			if (type == typeof(Material) || (type == typeof(Object) && IsOfType(assetName, typeof(Material))))
			{
				return new Material(Shader.Find("Standard")) { name = assetTitle };
			}
			if (typeof(Texture).IsAssignableFrom(type) || type == typeof(Object))
			{
				return new Texture2D(4, 4) { name = assetTitle };
			}
			return null;
		}

		static readonly List<AssetBundle> LoadedBundles = new List<AssetBundle>();

		public static void UnloadAllAssetBundles(bool unloadAllObjects)
		{
			foreach (AssetBundle bundle in LoadedBundles.ToArray())
			{
				bundle.Unload(unloadAllObjects);
			}
			LoadedBundles.Clear();
		}
	}

	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}
}
