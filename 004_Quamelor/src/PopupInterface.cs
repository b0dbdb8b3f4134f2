/*
 * Drives a mini popup panel. Start puts the background texture on the image unless the device
 * reports low RAM or is an iPhone. Clicking the image opens a zoom view of its current texture,
 * and both the link click and the close button deactivate the panel. StartStop passes the popup
 * state on to PointerCheck.
 */
using Quamelor.MilaLin;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using UnityEngine.UI;

public class PopupInterface : MonoBehaviour 
{
	public RectTransform MiniPopup;
	public RectTransform MiniPopupAreaImage;
	public RectTransform MiniPopupAreaText;
	public Text MiniPopupTitle;
	public GameObject MiniPopupLink;
	public RawImage MiniPopupImg;
	public Texture2D BackgroundSprite;
	public AspectRatioFitter MiniPopupRatio;
	public Text MiniPopupText;
	string CurrentLink = string.Empty;
	JSONNode CurrentDataMiniPopup;
	float HeaderHeight = 100.0f;
	float ImgHeight = 500.0f;
	float TextHeight = 250.0f;

	void Start()
	{
		if (!DeviceCapabilities.Instance.GetLowRAM () && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			MiniPopupImg.texture = BackgroundSprite;
		}
	}

	string UnComment(string input)
	{
		// Input shorter than two characters gives an empty string; otherwise the first and last
		// characters are cut off.
		if (input.Length < 2)
		{
			return string.Empty;
		}
		return input.Substring (1, input.Length - 2);
	}

	public void OpenMiniPopup(JSONNode data)
	{
		DBug.NOT_YET_IMPLEMENTED ();
	}

	public void OnClickLinkMiniPopup()
	{
		// Following the link only closes the panel here.
		OnCloseMiniPopup ();
	}

	public void OnClickImg()
	{
		ImgZoom.OpenZoom(MiniPopupImg.texture);
	}

	public void OnCloseMiniPopup()
	{
		MiniPopup.gameObject.SetActive (false);
	}

	public void StartStop(bool doStart)
	{
		PointerCheck.StartStopPopup(doStart);
	}
}
