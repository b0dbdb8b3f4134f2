/*
 * Manages a single scene grid object. Instance returns an existing GridManager or creates one on a
 * new GameObject. SetGridState creates the grid from the prefab on first use, then shows or hides
 * it depending on the requested state.
 */
using UnityEngine;
namespace Quamelor.MilaLin.World {
  public class GridManager : MonoBehaviour 
  {
    static GridManager _inst;

    public static GridManager Instance
    {
      get
      {
        // Unity's overloaded null test treats a destroyed instance as missing, so the getter
        // searches the scene again.
        if (!_inst)
        {
          _inst = FindObjectOfType<GridManager> ();
        }
        if (!_inst)
        {
          _inst = new GameObject (typeof(GridManager).ToString ()).AddComponent<GridManager> ();
        }
        return _inst;
      }
    }
    [Header ("Connections")]
    public GameObject GridInstance;
    [Header ("Resources")]
    public GameObject GridPrefab;

    /// <summary>
    /// Starts at the enum's zero value, so a first request for that value returns early and leaves
    /// the grid active or inactive as instantiated.
    /// </summary>
    GridStates CurrentGridState;

  	public void SetUpGridInstance()
  	{
      if (GridInstance != null)
      {
        return;
      }
      GridInstance = Instantiate (GridPrefab);
  	}

    public void SetGridState(GridStates newState)
    {
      // Runs before the state comparison, so the instance exists even when the early return is
      // taken.
      SetUpGridInstance ();
      if (CurrentGridState == newState)
      {
        return;
      }
      switch (newState)
      {
        case GridStates.Default:
        GridInstance.SetActive (true);
        break;

        case GridStates.Hidden:
        GridInstance.SetActive (false);
        break;
      }

      CurrentGridState = newState;
    }
  }
}
