/*
 * Section marker whose position and forward direction feed the global shader vectors
 * _ArchSectionPos and _ArchSectionNor while running. A click passes its ID to
 * SectionPlacementArch. It auto-hides like popup icons, but only while the placement reports no
 * active section.
 */
using Quamelor.BaseDALMERA.UI;
using System.Collections;
using UnityEngine;

public class SectionIcon : MonoBehaviour 
{
	public Transform IconTrans;
	public TextMesh NameText;
	SpriteRenderer BackgroundRenderer;
	Renderer TextRenderer;
	Collider Collider;
	/// <summary>
	/// Stays -1 until SetUp assigns it.
	/// </summary>
	int ID = -1;
	SectionPlacementArch SectionPlaceArch;
	bool IsRunning;
	bool IsVisible = true;
	Coroutine CurrentHideCorout;

	void Awake()
	{
		BackgroundRenderer = gameObject.GetComponent<SpriteRenderer> ();
		Collider = gameObject.GetComponent<Collider> ();
		// NameText must already be assigned, because its renderer is read here.
		TextRenderer = NameText.gameObject.GetComponent<Renderer> ();
		BasePointerCheck.Instance.OnClickUpDelegate += OnClickUp;
	}
		
	public void SetUp(SectionPlacementArch sectionPlace, int id, string nameShort)
	{
		SectionPlaceArch = sectionPlace;
		ID = id;
		NameText.text = nameShort;
		RefreshVisibility();
	}

	void OnDestroy()
	{
		BasePointerCheck.Instance.OnClickUpDelegate -= OnClickUp;
	}

	void Update()
	{
		// Shader globals are shared, so when several icons run, the last one updated in a frame
		// sets them.
		if (IsRunning)
		{
			Shader.SetGlobalVector ("_ArchSectionPos", IconTrans.position);
			Shader.SetGlobalVector ("_ArchSectionNor", IconTrans.forward);
		}
	}

	public void OnClick()
	{
		SectionPlaceArch.OnSelectSection (ID);
	}

	public void OnClickUp(bool upOnInterface, bool downOnInterface, bool isDragging)
	{
		if (!upOnInterface && !downOnInterface && !SettingsManager.GetAdvancedToolsEnabled())
		{
			ShowHide(true);
		}
	}

	/// <summary>
	/// Renderers and the collider are toggled rather than the GameObject, so the hide coroutine can
	/// still run.
	/// </summary>
	void ShowHide(bool doShow)
	{
		IsVisible = doShow;
		BackgroundRenderer.enabled = IsVisible;
		Collider.enabled = IsVisible;
		TextRenderer.enabled = IsVisible;
		if (IsVisible && !SettingsManager.GetAdvancedToolsEnabled())
		{
			if (CurrentHideCorout != null)
			{
				StopCoroutine(CurrentHideCorout);
			}
			CurrentHideCorout = StartCoroutine(RunAutoHide());
		}
	}

	IEnumerator RunAutoHide()
	{
		yield return new WaitForSeconds(ModelIconVisibility.ModelIconBlendOutDelay);
		// An active section keeps the marker visible.
		if (!SectionPlaceArch.GetHasActiveSection())
		{
			ShowHide(false);
		}
		CurrentHideCorout = null;
	}

	public void StartStop(bool doStart)
	{
		IsRunning = doStart;
		// Stopping moves the marker back to zero; the shader globals keep their last values.
		if (!IsRunning)
		{
			IconTrans.localPosition = Vector3.zero;
		}
	}

	public void SetPos(float pos)
	{
		// For pos 2 the local position becomes (0, 0, -2).
		IconTrans.localPosition = -Vector3.forward * pos;
	}

	public void RefreshVisibility()
	{
		if (SettingsManager.GetAdvancedToolsEnabled())
		{
			ShowHide(ModelIconVisibility.GetModelIconsVisible());
		}
		else
		{
			ShowHide(IsVisible);
		}
	}

}
