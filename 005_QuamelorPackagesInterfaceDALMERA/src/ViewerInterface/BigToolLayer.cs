/*
 * Holds the spawners for the places and configuration lists of the big tool panel and lets callers
 * add buttons to the places list. The single instance is found in the scene or created on first
 * access through Instance.
 */
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;
// ReSharper disable UnusedMember.Global

namespace Quamelor.Packages.InterfaceDALMERA.ViewerInterface
{
    /// <summary>
    /// Right panel for the feature view mode,
    /// contains all the additional Spawning locations.
    /// </summary>
    public class BigToolLayer : MonoBehaviour
    {
        protected static BigToolLayer _inst;
        public static BigToolLayer Instance
        {
            get
            {
                if (!_inst) { _inst = FindObjectOfType<BigToolLayer>(); }
                if (!_inst) { _inst = new GameObject(typeof(BigToolLayer).ToString()).AddComponent<BigToolLayer>(); }
                return _inst;
            }
        }

        [Header("Connections")]
        [Header("Components")]
        public ListSpawner SpawnerPlaces;
        public ListSpawner SpawnerConfiguration;

        [Header("Resources")]
        public GameObject PrefabHighlighted;

        public void AddPlacesButtonDefault(ListButton newEntry, string icon = "", string label = "", BaseDALMERA.Delegates.Raise callback = null)
        {
            // Passes the entry, icon, label and callback to the places spawner unchanged.
            SpawnerPlaces.AddAsButton(newEntry, icon, label, callback);
        }
        public void AddPlacesButtonHighlighted(ListButton newEntry, string icon = "", string label = "", BaseDALMERA.Delegates.Raise callback = null)
        {
            // Adds to the same places spawner with the same arguments as the default variant.
            SpawnerPlaces.AddAsButton(newEntry, icon, label, callback);
        }
    }
}
