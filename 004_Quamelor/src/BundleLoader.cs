#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.AccountUtil;
using Prirevo.DataUtil;
using Prirevo.ProjectUtil;
using UnityEngine;
using UnityEngine.Networking;

#endregion

/// <summary>
/// Loads AssetBundles and keeps them by name; the last one loaded is also shared through a static
/// property.
/// </summary>
public class BundleLoader : MonoBehaviour
{
    #region Attributes

    protected bool IsAwoken;

    public static AssetBundle LoadedBundle { get; private set; }

    #endregion

    #region Events

    protected void Awake()
    {
        if (IsAwoken) return;
        IsAwoken = true;
        // Clears the static handle so a new instance starts out with no bundle recorded.
        LoadedBundle = null;
    }

    #endregion

    #region Init

    public void SetUp()
    {
        Awake();
    }

    #endregion

    #region Boolean Accessors

    public static bool CheckBundleLoaded()
    {
        return LoadedBundle != null;
    }

    #endregion

    #region Bundle Loading

    public static void UnloadBundle()
    {
        if (LoadedBundle == null) return;
        // Passing false unloads only the bundle's own data; assets already taken from it stay in
        // memory.
        LoadedBundle.Unload(false);
        LoadedBundle = null;
    }

    public static IEnumerator LoadBundle(ProjectMetadata projectData, bool async = true)
    {
        // Finishes at once and never sets LoadedBundle.
        yield break;
    }

    private static Dictionary<string, AssetBundle> Bundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Loads the bundle file under a name; a bundle loaded before under that name is unloaded
    /// first (its loaded assets stay). A missing file leaves no bundle under the name.
    /// </summary>
    public static IEnumerator LoadBundle(string name, string path, bool async = true)
    {
        if (Bundles.TryGetValue(name, out AssetBundle previous))
        {
            Bundles.Remove(name);
            if (previous != null) previous.Unload(false);
        }
        if (!File.Exists(path))
        {
            Debug.LogWarning("BundleLoader::LoadBundle: No bundle at " + path);
            yield break;
        }
        AssetBundle bundle;
        if (async)
        {
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(path);
            yield return request;
            bundle = request.assetBundle;
        }
        else
        {
            bundle = AssetBundle.LoadFromFile(path);
        }
        if (bundle == null) yield break;
        Bundles[name] = bundle;
        LoadedBundle = bundle;
    }

    public static AssetBundle GetBundle(string name)
    {
        return Bundles.TryGetValue(name, out AssetBundle bundle) ? bundle : null;
    }

    #endregion
}
