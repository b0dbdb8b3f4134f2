/*
 * Shows a world-space marker for one popup record. SetUp keeps only the icon child that fits the
 * record's Link text and colours the backing sprite from its Color field. In Model space the
 * marker faces along the line from the camera and scales with its distance from it every frame.
 * All instances share one static camera transform, which the camera-switch delegate keeps up to
 * date. A click outside the interface shows the marker and starts a timer that hides it again;
 * with advanced tools on, the global model-icon setting decides visibility instead.
 */
using Quamelor.MilaLin;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.BaseDALMERA.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class PopupIcon : MonoBehaviour 
{
	/// <summary>
	/// Base factor in CurrentAppliedScale = ScaleMultiplier * interface scale * world scale.
	/// </summary>
	public float ScaleMultiplier = 0.015f;
	/// <summary>
	/// blink interval in seconds
	/// </summary>
	public float BlinkInterval = 0.1f;
	/// <summary>
	/// Static and shared by every icon; Awake clears it and then sets it again from the main
	/// camera, so it stays null only while no camera is available.
	/// </summary>
	static Transform CamTrans;
	public SpriteRenderer IconBack;
	public Transform IconTrans;
	public GameObject IconInfo;
	public GameObject IconImage;
	public GameObject IconPano;
	public GameObject IconVista;
	public GameObject IconDatabase;
	public GameObject IconModel;
	public GameObject IconHttp;
	RectTransform CanvasTrans;
	Collider ClickCollider;

	/// <summary>
	/// Colour parsed from the data; Blink returns to it after flashing black.
	/// </summary>
	Color Col = new Color (1.0f, 1.0f, 1.0f);
	Transform Trans;
	PopupSpace Space;
	JSONNode PopupData;
	bool IsVisible = true;
	bool IsAwoken;
	float CurrentWorldScale = 1.0f;
	float CurrentInterfaceScale = 1.0f;
	float CurrentAppliedScale = 1.0f;
	Vector3 CurrentCamConnection = Vector3.zero;
	float CurrentCamDistance = 1.0f;
	float CurrentPopupScale = 1.0f;
	Coroutine CurrentHideCorout;
	bool IsBlinking;
	bool BlinkIsOn = true;

	/// <summary>
	/// Guarded by IsAwoken because SetUp calls it directly, which can happen before Unity has run
	/// it; the guard stops the delegates from being registered twice.
	/// </summary>
	void Awake()
	{
		if (!IsAwoken)
		{
			IsAwoken = true;
			Trans = transform;
			ClickCollider = GetComponent<Collider> ();
			// If the main camera is null, CamTrans stays null and Model-space updates are skipped
			// until a switch event delivers a camera.
			CamTrans = null;
			CameraAdmin.Instance.OnCameraSwitchDelegate += OnCameraSwitched;
			OnCameraSwitched (CameraAdmin.Instance.GetMainCamera ());
			BasePointerCheck.Instance.OnClickUpDelegate += OnClickUp;
		}
	}

	public void SetUp(JSONNode linkedPopupData, PopupSpace space, float scaler, RectTransform canvasTrans)
	{
		Awake ();
		PopupData = linkedPopupData;
		Space = space;
		CurrentWorldScale = scaler;
		CanvasTrans = canvasTrans;
		// On Windows editor, Windows player and WSA builds with a landscape screen, the world
		// scale is cut to 60%.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86)
		{
			if (Screen.width > Screen.height)
			{
				CurrentWorldScale *= 0.6f;
			}
		}
		UpdateAppliedScale ();
		// The first and last characters of the serialized value are treated as wrappers and cut
		// off.
		string type = PopupData["Link"].ToString();
		if (type.Length > 2)
		{
			type = type.Substring(1, type.Length - 2);
			// The first check that matches keeps its icon, and every other typed icon is
			// destroyed, even later ones that would also match. For "Model3", Img, Pano and Vista
			// fail, Model matches, and Database and Http are removed because hasType is already
			// true. The host check runs before the "http" check, so a link with that host gets the
			// database icon.
			bool hasType = false;
			if (!hasType && type.Length >= 3 && type.Substring(0, 3) == "Img")
			{
				hasType = true;
			}
			else
			{
				Destroy (IconImage);
				IconImage = null;
			}
			if (!hasType && type.Length >= 4 && type.Substring(0, 4) == "Pano")
			{
				hasType = true;
			}
			else
			{
				Destroy (IconPano);
				IconPano = null;
			}
			if (!hasType && type.Length >= 5 && type.Substring(0, 5) == "Vista")
			{
				hasType = true;
			}
			else
			{
				Destroy (IconVista);
				IconVista = null;
			}
			if (!hasType && type.Length >= 5 && type.Substring(0, 5) == "Model")
			{
				hasType = true;
			}
			else
			{
				Destroy (IconModel);
				IconModel = null;
			}
			if (!hasType && type.Contains("www.buildup.ch"))
			{
				hasType = true;
			}
			else
			{
				Destroy (IconDatabase);
				IconDatabase = null;
			}
			if (!hasType && type.Contains("http"))
			{
				hasType = true;
			}
			else
			{
				Destroy (IconHttp);
				IconHttp = null;
			}
			// The info icon survives only when no type matched.
			if (hasType)
			{
				Destroy (IconInfo);
				IconInfo = null;
			}
		}
		else
		{
			// A Link of two characters or fewer keeps only the info icon.
			Destroy (IconImage);
			IconImage = null;
			Destroy (IconPano);
			IconPano = null;
			Destroy (IconVista);
			IconVista = null;
			Destroy (IconDatabase);
			IconDatabase = null;
			Destroy (IconModel);
			IconModel = null;
			Destroy (IconHttp);
			IconHttp = null;
		}
		// The data and the camera-relative transform are applied before any icon is activated.
		ApplyData ();
		UpdatePopup ();
		// Destroy takes effect at the end of the frame, so these checks depend on the fields
		// having been set to null explicitly above.
		if (IconImage != null)
		{
			IconImage.SetActive (true);
		}
		if (IconPano != null)
		{
			IconPano.SetActive (true);
		}
		if (IconVista != null)
		{
			IconVista.SetActive (true);
		}
		if (IconDatabase != null)
		{
			IconDatabase.SetActive (true);
		}
		if (IconModel != null)
		{
			IconModel.SetActive (true);
		}
		if (IconHttp != null)
		{
			IconHttp.SetActive (true);
		}
		if (IconInfo != null)
		{
			IconInfo.SetActive (true);
		}
		IconBack.enabled = true;
		// Outside advanced tools this also starts the auto-hide timer.
		RefreshVisibility ();
	}

	void OnDestroy()
	{
		// CameraAdmin is unsubscribed only when an instance exists; BasePointerCheck is accessed
		// without such a check.
		if (CameraAdmin.GetHasInstance ())
		{
			CameraAdmin.Instance.OnCameraSwitchDelegate -= OnCameraSwitched;
		}
		BasePointerCheck.Instance.OnClickUpDelegate -= OnClickUp;
	}

    /// <summary>
    /// Ignores null data, data that serializes to empty, and data that serializes to "null".
    /// Otherwise the stored record is replaced only when the IDs compare equal or forceApply is
    /// set.
    /// </summary>
    public void RefreshData(JSONNode updatingData, bool forceApply = false)
    {
	    if (updatingData != null && !string.IsNullOrEmpty(updatingData.ToString()) && updatingData.ToString() != "null")
	    {
		    if (forceApply || PopupData["ID"] == updatingData["ID"])
		    {
			    PopupData = updatingData;
			    ApplyData();
		    }
	    }
    }
    
    void ApplyData()
    {
	    // Colour is the only field applied here.
	    SetColor (UnComment (PopupData["Color"].ToString ()));
    }

    /// <summary>
    /// Example: at 1920x1080 the aspect ratio is about 1.778, which lerps halfway to 1 to give
    /// about 1.389; with a canvas scale of 0.5 the interface scale is about 0.694. Within this
    /// class only SetUp calls it, so later screen changes are not picked up.
    /// </summary>
    void UpdateAppliedScale()
    {
	    if (CanvasTrans != null)
	    {
		    CurrentInterfaceScale = CanvasTrans.localScale.y * Mathf.Lerp((float)Screen.width/(float)Screen.height, 1, 0.5f);
	    }
	    else
	    {
			CurrentInterfaceScale = 1;
	    }
		CurrentAppliedScale = ScaleMultiplier * CurrentInterfaceScale * CurrentWorldScale;
    }

	/// <summary>
	/// Outside advanced tools this reapplies the current state, which restarts the hide timer if
	/// the icon is visible.
	/// </summary>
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

    void Update()
    {
	    UpdatePopup();
    }    

    void UpdatePopup()
    {
	    if (IsVisible)
	    {
		    switch (Space)
		    {
		    case PopupSpace.Model:
			    if (CamTrans != null)
			    {
				    CurrentCamConnection = Trans.position - CamTrans.position;
				    CurrentCamDistance = CurrentCamConnection.magnitude;
				    // Scale grows linearly with distance, which keeps the on-screen size fixed; at
				    // distance 10, applied scale 0.015 and viewport height 1, the scale is 0.15.
				    CurrentPopupScale = CurrentCamDistance*CurrentAppliedScale/CameraAdmin.Instance.GetViewportRect().height;
				    Trans.rotation = Quaternion.LookRotation(CurrentCamConnection);
				    Trans.localScale = Vector3.one * CurrentPopupScale;
			    }
			    break;

		    case PopupSpace.Img:
			    break;

		    case PopupSpace.Pano:
			    break;
		    }
	    }
    }

	public void OnClickUp(bool upOnInterface, bool downOnInterface, bool isDragging)
	{
		// The click must both start and end off the interface; dragging does not matter.
		if (!upOnInterface && !downOnInterface && !SettingsManager.GetAdvancedToolsEnabled())
		{
			ShowHide(true);
		}
	}

	/// <summary>
	/// Only the child and the collider are toggled, so the component stays active and can run the
	/// hide coroutine; the isActiveAndEnabled check prevents starting a coroutine on an inactive
	/// object.
	/// </summary>
	void ShowHide(bool doShow)
	{
		IsVisible = doShow;
		ClickCollider.enabled = IsVisible;
		IconTrans.gameObject.SetActive(IsVisible);
		if (IsVisible && !SettingsManager.GetAdvancedToolsEnabled())
		{
			if (CurrentHideCorout != null)
			{
				StopCoroutine(CurrentHideCorout);
			}
			if (isActiveAndEnabled)
			{
				CurrentHideCorout = StartCoroutine(RunAutoHide());
			}
		}
	}

	/// <summary>
	/// Hiding passes false to ShowHide, so no new timer is started.
	/// </summary>
	IEnumerator RunAutoHide()
	{
		yield return new WaitForSeconds(ModelIconVisibility.ModelIconBlendOutDelay);
		ShowHide(false);
		CurrentHideCorout = null;
	}

	/// <summary>
	/// Each call reschedules itself by name every BlinkInterval, switching between Col and black.
	/// Once IsBlinking is false, the next pending call restores Col and ends the chain.
	/// </summary>
	void Blink()
	{
		if (IsBlinking)
		{
			BlinkIsOn = !BlinkIsOn;
			IconBack.color = BlinkIsOn ? Col : Color.black;
			Invoke ("Blink", BlinkInterval);
		}
		else
		{
			IconBack.color = Col;
		}
	}

	string UnComment(string text)
	{
		// Empty input and the literal "null" both give an empty string.
		if (string.IsNullOrEmpty (text) || text == "null")
		{
			return string.Empty;
		}
		return text.Substring (1, text.Length - 2);
	}

	public void SetColor(string colString)
	{
		// The return value is ignored; as an out parameter, Col is overwritten whether or not
		// parsing succeeds.
		ColorUtility.TryParseHtmlString(colString, out Col);
		IconBack.color = Col;
	}

	/// <summary>
	/// Each icon adds this same static handler in Awake, and each OnDestroy removes one copy. Null
	/// cameras are ignored, so the last transform is kept.
	/// </summary>
	public static void OnCameraSwitched(Camera newCam)
	{
		if (newCam != null)
		{
			CamTrans = newCam.transform;
		}
	}

	/// <summary>
	/// Stopping cancels nothing; the pending Blink call sees the flag and restores the colour.
	/// </summary>
	public void StartStopBlinking(bool start)
	{
		IsBlinking = start;
		if (IsBlinking)
		{
			Invoke ("Blink", BlinkInterval);
		}
	}

	public JSONNode GetData()
	{
		return PopupData;
	}
}
