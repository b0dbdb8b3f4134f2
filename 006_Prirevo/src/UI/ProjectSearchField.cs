/*
 * Search for an input field that waits for typing to pause: each keystroke restarts a coroutine
 * that waits SearchDelay, clears the list through a callback, loads accessible projects once and
 * filters them by the typed text. SetUp must run before typing, since RefreshSearch calls both
 * callbacks.
 */
using System.Collections;

using Prirevo.ProjectUtil;

using UnityEngine;
using UnityEngine.UI;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;

namespace Prirevo.UI
{
	public class ProjectSearchField : MonoBehaviour
	{
		protected static ProjectSearchField WorldReference;

		[Header("Connections")]
		public InputField SearchInput;

		[System.Serializable]
		public delegate void OnClearList();
		public delegate void OnFoundSearchResults(JSONNode result);

		public float SearchDelay = 0.3f;

		private OnClearList CallbackClearList;
		private OnFoundSearchResults CallbackFoundSearchResults;

		protected bool IsSetUp = false;
		protected bool IsAwoken = false;

		private JSONNode AccessibleProjects = JSONNode.Empty();
		private JSONNode FoundProjects = JSONNode.Empty();

		private Coroutine RunningSearch = null;

		/// <summary>
		/// The IsAwoken guard lets SetUp call Awake directly without registering twice when Unity
		/// also calls it.
		/// </summary>
		protected void Awake()
        {
            if (!IsAwoken)
            {
				IsAwoken = true;
                WorldReference = this;
            }
        }

		public void SetUp(OnClearList callbackClearList, OnFoundSearchResults callbackFoundSearchResults)
        {
			Awake();
			IsSetUp = true;
			CallbackClearList = callbackClearList;
			CallbackFoundSearchResults = callbackFoundSearchResults;
        }

		protected IEnumerator RefreshSearch()
        {
            yield return new WaitForSeconds(SearchDelay);
            CallbackClearList();
            if (JSONNode.IsNullOrEmpty(AccessibleProjects))
            {
                // Projects are fetched only while the cache is empty; if the fetch leaves it
                // empty, the search stops after the list was cleared.
                yield return Project.FindProjects(OnFoundAccessibleProjects, -1, null, "");
            }
            if (JSONNode.IsNullOrEmpty(AccessibleProjects)) 
            {
                yield break;
            }

            if (string.IsNullOrEmpty(SearchInput.text))
            {
                yield break;
            }
            FoundProjects = ProjectFilter.GetSearchResult(AccessibleProjects, SearchInput.text);

            CallbackFoundSearchResults(FoundProjects);

            RunningSearch = null;
        }

		/// <summary>
		/// Typing three characters less than 0.3 seconds apart stops the first two coroutines, so
		/// only the last one filters and reports.
		/// </summary>
		public void OnType()
        {
			if(RunningSearch != null)
            {
                StopCoroutine(RunningSearch);
				RunningSearch = null;
			}
            RunningSearch = StartCoroutine(RefreshSearch());
		}

        private void OnFoundAccessibleProjects(string projectData)
        {
            AccessibleProjects = JSONNode.Parse(projectData);
        }
    }
}
