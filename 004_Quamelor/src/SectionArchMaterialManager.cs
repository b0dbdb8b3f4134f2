/*
 * Swaps the materials of every renderer under Model- or Layer-tagged objects for one section
 * material, and puts the originals back when switched off. Renderers and their original material
 * arrays are kept in two lists that match by index. UpdateMaterialList reconciles those lists a
 * frame later and gives new renderers the section material at once if it is active. While it is
 * active, Feature-tagged objects are deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class SectionArchMaterialManager : MonoBehaviour
{
	[Header ("Attributes")]
	public Material SectionMat;
	protected bool IsAwoken;
	List <Renderer> CurrentRenderers = new List<Renderer>();
	/// <summary>
	/// Same index as CurrentRenderers; holds each renderer's material array as it was when first
	/// found.
	/// </summary>
	List <Material[]> CurrendMats = new List<Material[]>();
	bool SectionMatActive;
	/// <summary>
	/// Kept because FindGameObjectsWithTag returns only active objects, so objects deactivated here
	/// can be found again only through this array.
	/// </summary>
	GameObject[] DisabledFeatures = new GameObject[0];

	protected void Awake()
	{
		if (!IsAwoken)
		{
			IsAwoken = true;
		}
	}

	public void SetUp()
	{
		Awake ();
	}

	public void UpdateMaterialList()
	{
		StartCoroutine (RunUpdateMatList ());
	}

	IEnumerator RunUpdateMatList()
	{
		// Waiting one frame means Destroy calls made in the calling frame have taken effect before
		// the scan.
		yield return null;
		List<Renderer> FoundRenderers = new List<Renderer>();

		List<GameObject> CurrentObjects = new List<GameObject>();
		CurrentObjects.AddRange (GameObject.FindGameObjectsWithTag ("Model"));
		CurrentObjects.AddRange (GameObject.FindGameObjectsWithTag ("Layer"));

		foreach (GameObject Obj in CurrentObjects)
		{
			FoundRenderers.AddRange (Obj.GetComponentsInChildren<Renderer> ());
		}
		// Destroyed renderers are dropped from both lists together; known renderers are struck
		// from FoundRenderers so only new ones are added. The index advances only when nothing was
		// removed.
		int iOldEntry = 0;
		while (iOldEntry < CurrentRenderers.Count)
		{
			if (CurrentRenderers [iOldEntry] == null)
			{
				CurrentRenderers.RemoveAt (iOldEntry);
				CurrendMats.RemoveAt (iOldEntry);
			}
			else
			{
				FoundRenderers.Remove (CurrentRenderers [iOldEntry]);
				iOldEntry++;
			}
		}
		for (int i = 0, cnt = FoundRenderers.Count; i < cnt; i++)
		{
			CurrentRenderers.Add (FoundRenderers [i]);
			// The originals are stored before any overwrite so SetSectionMat can restore them.
			CurrendMats.Add (FoundRenderers [i].materials);
			if (SectionMatActive)
			{
				// The replacement array has as many slots as the renderer has, each holding
				// SectionMat.
				Material[] newMats = new Material[FoundRenderers [i].materials.Length];
				for (int j = 0; j < newMats.Length; j++)
				{
					newMats [j] = SectionMat;
				}
				FoundRenderers [i].materials = newMats;
			}
		}
	}

	public void ToggleMat()
	{
		SetSectionMat (!SectionMatActive);
	}

	public void SetSectionMat(bool sectionMatOn)
	{
		SectionMatActive = sectionMatOn;
		Debug.Log ("Processing " + CurrentRenderers.Count + " Renderers for SectionMat: " + sectionMatOn);
		// A renderer with 3 materials gets an array of 3 SectionMat references; switching off
		// assigns back the stored array.
		for (int i = 0, cnt = CurrentRenderers.Count; i < cnt; i++)
		{
			if (CurrentRenderers [i] != null)
			{
				if (SectionMatActive)
				{
					Material[] newMats = new Material[CurrendMats [i].Length];
					for (int j = 0; j < newMats.Length; j++)
					{
						newMats [j] = SectionMat;
					}
					CurrentRenderers [i].materials = newMats;
				}
				else
				{
					CurrentRenderers [i].materials = CurrendMats [i];
				}
			}
		}
		// Features are looked up again only on activation; on deactivation the stored array is
		// used, because those objects are now inactive.
		if (SectionMatActive)
		{
			DisabledFeatures = GameObject.FindGameObjectsWithTag ("Feature");
		}

		foreach (GameObject Obj in DisabledFeatures)
		{
			Obj.SetActive (!SectionMatActive);
		}
	}
}
