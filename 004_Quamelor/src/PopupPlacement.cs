/*
 * Base class for placing popup icons. RefreshModel stores the popup and position data, then calls
 * the virtual RefreshPopups, which subclasses override. SpawnPopups creates PopupCount icons under
 * DropParent, and DestroyPopups removes them. FindNodeMatch decides whether a position entry
 * belongs to one of the currently visible parents; entries with no parents count as belonging
 * everywhere.
 */
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using System.Collections.Generic;
using UnityEngine;

public class PopupPlacement : MonoBehaviour
{
	public Transform DropParent;
	public GameObject PopupIconPrefab;
	protected bool IsAwoken;
	protected JSONNode PopupData;
	protected JSONNode PopupPosData;
	protected JSONNode CurrentlyVisibleParents;
	protected List<int> PopupsWithParents = new List<int>();
	protected List<PopupIcon> CurrentIcons = new List<PopupIcon>();
	protected int PopupCount;

	protected virtual void Awake()
	{
		if (!IsAwoken)
		{
			IsAwoken = true;
		}
	}

	void OnDestroy()
	{
	}

	protected bool FindNodeMatch(int popupPosID)
	{
		// A missing or empty Parents list is given an "All" entry, which changes the stored data
		// so the entry always matches.
		if (PopupPosData [popupPosID] ["Parents"] == null || PopupPosData [popupPosID] ["Parents"].Count == 0)
		{
			PopupPosData [popupPosID] ["Parents"] [-1] = "All";
		}
		string parents = PopupPosData [popupPosID] ["Parents"].ToString();
		// The "All" check is a text search on the serialized Parents array; parent ids are compared per element.
		if (parents.Contains("All"))
		{
			return true;
		}
		JSONNode parentNodes = PopupPosData [popupPosID] ["Parents"];
		// CurrentlyVisibleParents must be non-null whenever the "All" check fails. The first
		// shared id returns true, and no overlap gives false.
		for (int i = 0, cnt = CurrentlyVisibleParents.Count; i < cnt; i++)
		{
			string visibleParent = CurrentlyVisibleParents [i].Value;
			for (int j = 0, pcnt = parentNodes.Count; j < pcnt; j++)
			{
				if (parentNodes [j].Value == visibleParent)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void RefreshModel(JSONNode newPanoData, JSONNode newPanoPosData)
	{
		// Calling Awake here lets the method run before Unity has woken the component.
		Awake ();
		PopupData = JSONNode.Parse ("[]");
		PopupData = newPanoData;
		PopupPosData = JSONNode.Parse ("[]");
		PopupPosData = newPanoPosData;
		RefreshPopups ();
	}

	public virtual void RefreshPopups()
	{
	}

	protected void DestroyPopups()
	{
		foreach (PopupIcon currentIcon in CurrentIcons)
		{
			// Destruction is deferred to the end of the frame; the list is emptied right away.
			Destroy (currentIcon.gameObject);
		}
		CurrentIcons.Clear ();
		CurrentIcons = new List<PopupIcon> ();
	}

	protected void SpawnPopups()
	{
		// PopupCount has to be set before this runs. The icons are not set up here, so each needs
		// PopupIcon.SetUp afterwards.
		for (int i = 0; i < PopupCount; i++)
		{
			CurrentIcons.Add (Instantiate (PopupIconPrefab, DropParent).GetComponent<PopupIcon> ());
		}
	}
}
