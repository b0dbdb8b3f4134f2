/*
 * Instantiates the QuickPopup prefab under its own transform through a static call.
 */
using UnityEngine;

public class QuickPopupSpawner : MonoBehaviour
{
    #region Connections
    [Header("Connections")]
    public GameObject QuickPopupPrefab;
    private static QuickPopupSpawner WorldReference;
    #endregion

    #region Initialization
    protected bool IsAwoken = false;

    protected void Awake()
    {
        if (IsAwoken == false)
        {
            IsAwoken = true;
            WorldReference = this;
        }
    }

    public void SetUp()
    {
        Awake();
    }
    #endregion

    #region Utility
    public static void AddQuickPopup(string icon, float duration)
    {
        // Needs Awake to have set WorldReference, and the prefab must carry a QuickPopup
        // component, or this throws.
        GameObject go = Instantiate(WorldReference.QuickPopupPrefab, WorldReference.transform);
        go.GetComponent<QuickPopup>().SetUp(icon, duration);
    }
    #endregion
}
