/*
 * Loads local cache files into Unity objects: textures from image files and JSON model databases,
 * with paths taken from LocalPathManager.
 */
#region Namespaces

using System.IO;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

#endregion

public class LocalDataManager : MonoBehaviour
{
    #region Attributes

    protected static LocalDataManager WorldReference;

    protected bool IsAwoken;

    #endregion

    #region Events

    protected void Awake()
    {
        if (IsAwoken) return;

        IsAwoken = true;
        WorldReference = this;
    }

    #endregion

    #region Init

    public void SetUp()
    {
        Awake();
    }

    #endregion

    #region Local Data Loading

    public static Texture2D LoadTexture(string pathFile)
    {
        if (File.Exists(pathFile))
        {
            // The 2x2 size is only a starting size; LoadImage resizes the texture to the
            // dimensions of the decoded image.
            var tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(pathFile));
            return tex;
        }

        // A missing file gives null, so callers must check before using the texture.
        return null;
    }

    public static Texture2D GetProjectThumb(string projectID, ProjectVersionType version)
    {
        return LoadTexture(LocalPathManager.GetProjectThumbnail(projectID, version));
    }

    public static JSONNode GetModelDatabase(string projectID, ProjectVersionType version)
    {
        return JSONNode.LoadFromFile(LocalPathManager.GetModelDatabase(projectID, version));
    }

    #endregion
}
