/*
 * Scene singleton: Instance returns the first WorldOrigin found in the scene or, failing that,
 * adds one to a newly created GameObject.
 */
using UnityEngine;
namespace  Quamelor {
  public class WorldOrigin : MonoBehaviour
  {
    static WorldOrigin _inst;

    public static WorldOrigin Instance
    {
      get
      {
        if (!_inst)
        {
          _inst = FindObjectOfType<WorldOrigin> ();
        }
        if (!_inst)
        {
          _inst = new GameObject (typeof(WorldOrigin).ToString ()).AddComponent<WorldOrigin> ();
        }
        return _inst;
      }
    }
  }
}
