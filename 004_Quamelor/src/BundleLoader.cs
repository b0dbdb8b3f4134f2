#region Namespaces

using System;
using System.Collections;
using Quamelor.MilaLin;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Trackables;
using Prirevo.AccountUtil;
using Prirevo.DataUtil;
using Prirevo.ProjectUtil;
using Prirevo.WebUtil;
using UnityEngine;
using UnityEngine.Networking;

#endregion

/// <summary>
/// Holds at most one loaded AssetBundle, shared through a static property.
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

    #endregion
}
