/*
 * Loads a local feature index and its asset bundle into arrays of materials and prefabs indexed by
 * ID, read back through static getters. An instance must have run Awake so that WorldReference is
 * set. SetUp then checks that both files exist, parses the index, and fills materials before
 * prefabs from the same bundle. Finally it unloads the bundle and keeps the loaded assets.
 */
#region Namespaces

using System.IO;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

#endregion

public class FeatureLoader : MonoBehaviour
{
    #region Attributes

    /// <summary>
    /// Set by Awake; every static member reads its data through this instance, so none of them
    /// works before a FeatureLoader has woken.
    /// </summary>
    protected static FeatureLoader WorldReference;

    private JSONNode Index;

    protected bool IsAwoken;

    private bool IsSetUp;

    private Material[] Mats;

    private GameObject[] Prefabs;

    #endregion

    #region Events

    protected void Awake()
    {
        if (IsAwoken) return;
        IsAwoken = true;
        WorldReference = this;
    }

    #endregion

    #region Setup

    public static void SetUp()
    {
        var indexPath = LocalPathManager.GetFeatureIndex();
        var bundlePath = LocalPathManager.GetFeatureBundle();

        if (!WorldReference || !CheckLocalFeatureDataExists())
        {
            Debug.LogError("No Features found! Access on: " + (WorldReference != null) + " Data exists: " + CheckLocalFeatureDataExists());
            return;
        }

        WorldReference.Index = JSONNode.Parse(File.ReadAllText(indexPath));
        var bundle = AssetBundle.LoadFromFile(bundlePath);
        WorldReference.LoadMaterials(bundle);
        WorldReference.LoadPrefabs(bundle);
        // Unload(false) frees the bundle but leaves the materials and prefabs already loaded from
        // it in place, so the arrays stay usable.
        bundle.Unload(false);
        WorldReference.IsSetUp = true;
    }

    private void LoadPrefabs(AssetBundle bundle)
    {
        // The array length comes from NextFeatureID, so a feature's ID is its slot: with
        // NextFeatureID 5, IDs 0 to 4 are accepted and an entry with ID 5 is logged as a mistake.
        // Slots with no entry stay null.
        var nextID = Index["NextFeatureID"].AsInt;
        var len = Index["Features"].Count;
        Prefabs = new GameObject[nextID];
        var id = 0;
        var path = string.Empty;
        for (var i = 0; i < len; i++)
        {
            id = Index["Features"][i]["ID"].AsInt;
            path = (string) Index["Features"][i]["Path"];
            // A slot that is already filled means the ID appears twice; the later entry is logged
            // and skipped, and the first one is kept.
            if (id < Prefabs.Length && Prefabs[id] == null)
            {
                Prefabs[id] = bundle.LoadAsset<GameObject>(path);
                if (Prefabs[id] == null) Debug.LogWarning("No Feature found for Feature " + (string) Index["Features"][i]["ID"] + "_" + (string) Index["Features"][i]["Path"]);
            }
            else
            {
                Debug.LogError("Index.json contains Mistakes. ID: " + id + " Path: " + path);
            }
        }
    }

    private void LoadMaterials(AssetBundle bundle)
    {
        var nextID = Index["NextMatID"].AsInt;
        var len = Index["BaseMaterials"].Count;
        Mats = new Material[nextID];
        var id = 0;
        var path = string.Empty;
        for (var i = 0; i < len; i++)
        {
            id = Index["BaseMaterials"][i]["ID"].AsInt;
            path = (string) Index["BaseMaterials"][i]["Path"];
            // Same rule as for prefabs: an ID at or above NextMatID, or one used before, is logged
            // and not loaded.
            if (id < Mats.Length && Mats[id] == null)
                Mats[id] = bundle.LoadAsset<Material>(path);
            else Debug.LogError("Index.json contains Mistakes. ID: " + id + " Path: " + path);
        }
    }

    public static Material GetMaterial(int featureMatID)
    {
        // IDs of zero or below yield null rather than an array entry.
        if (featureMatID > 0) return WorldReference.Mats[featureMatID];
        return null;
    }

    public static Material[] GetMaterials()
    {
        return WorldReference.Mats;
    }

    public static GameObject[] GetPrefabs()
    {
        return WorldReference.Prefabs;
    }

    #endregion

    #region Access

    public static bool CheckLocalFeatureDataExists()
    {
        var indexPath = LocalPathManager.GetFeatureIndex();
        var bundlePath = LocalPathManager.GetFeatureBundle();
        return File.Exists(indexPath) && File.Exists(bundlePath);
    }

    #endregion
}
