/*
 * Fills the search panel with result entries. Awake hands SearchField two callbacks: one empties
 * the results and the other stores a new JSON result. Both rebuild the list by destroying every
 * spawned entry, then instantiating one entry per item in the result's Keywords array followed by
 * one per item in its Projects array. The static CloseSearch clears the list and hides the panel
 * through the instance awoken last.
 */
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.Development;
using Prirevo.UI;
using UnityEngine;

namespace Quamelor.MilaLin.Administration {

  public class SearchList : MonoBehaviour {
    // Unity-Inspector Feed Connect
    // -> Exposed Objects and Values
    //    -> Visuals
    protected static SearchList WorldReference;

    [Header("Connections")]
    public GameObject           SearchPanel;
    public RectTransform        Parent;
    public ProjectSearchField   SearchField;

    //    -> Resources
    [Header("Resources")]
    public GameObject EntryPrefab;

    // Private/Protected
    protected bool                    IsSetUp;
    protected bool                    IsAwoken;
    /// <summary>
    /// Starts empty, so a rebuild before any search spawns nothing.
    /// </summary>
    protected JSONNode                SearchResults = JSONNode.Empty();
    protected System.Collections.Generic.List<GameObject> SpawnedEntries = new System.Collections.Generic.List<GameObject>();


    #region Unity Methods

    protected void Awake() {
      if( !IsAwoken ) {
        IsAwoken = true;
        WorldReference = this;

        // Registered only once thanks to the IsAwoken guard, even though SetUp calls Awake again.
        SearchField.SetUp(
          OnClearList,
          OnFoundSearchResults
        );
      }
    }

    #endregion Unity Methods


    #region Logic Methods

    public void SetUp () {
      Awake();

      IsSetUp = true;
    }

    protected void RefreshList() {
      ClearList();
      SpawnList();
    }


    #endregion Logic Methods


    #region Accessors
    #endregion Accessors


    #region Interface Methods


    private void OnClearList() {
      SearchResults = JSONNode.Empty();
      RefreshList();
    }

    private void OnFoundSearchResults( JSONNode result ) {
      SearchResults = result;
      RefreshList();
    }

    #endregion Interface Methods


    #region External Methods

    protected void ClearList() {

      // Destroy takes effect at the end of the frame, so the old entries still exist while the new
      // ones are spawned in the same call.
      for( int i = SpawnedEntries.Count - 1; i >= 0; i-- ) {
        Destroy( SpawnedEntries[i] );
      }

      SpawnedEntries.Clear();
    }

    protected void SpawnList() {

      if( JSONNode.IsNullOrEmpty( SearchResults ) ) {
        return;
      }

      // Keywords are spawned first, so they come before projects in Parent's child order.
      SpawnKeywords();
      SpawnProjects();
    }

    protected void SpawnKeywords() {

      JSONNode list = SearchResults["Keywords"];
      if( !JSONNode.IsNullOrEmpty( list ) ) {

        // create Keyword list
        for( int i = 0; i < list.Count; i++ ) {

          SearchResultEntry entry = SpawnEntry();
          entry.SetUpAsKeyword( list[i] ); 
        }
      }
    }

    protected void SpawnProjects() {
      JSONNode list = SearchResults["Projects"];
      if( !JSONNode.IsNullOrEmpty( list ) ) {

        for( int i = 0; i < list.Count; i++ ) {

          SearchResultEntry entry = SpawnEntry();
          entry.SetUpAsProject( list[i] ); 
        }
      }
    }

    protected SearchResultEntry SpawnEntry() {

      var prefabGo = Instantiate(EntryPrefab);

      SpawnedEntries.Add( prefabGo );
      var entryRt  = prefabGo.GetComponent<RectTransform>();
      // SetParent keeps the world scale by default, so the local scale is set back to one after
      // reparenting.
      entryRt.SetParent( Parent );
      entryRt.localScale = Vector3.one;

      // Returns null if the prefab has no SearchResultEntry component.
      return prefabGo.GetComponent<SearchResultEntry>();
    }

    #endregion External Methods


    protected void closeSearch() {
      ClearList();
      SearchPanel.SetActive(false);
    }

    public static void CloseSearch() {
      WorldReference.closeSearch();
    }
  }
}
