/*
 * Manages a popup sheet of images: Start fills the info image and every side image with the
 * background texture, a click zooms into a side image, and CloseSheet hides the sheet.
 */
#region Namespaces

using Quamelor.MilaLin;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class WebDatabaseManager : MonoBehaviour
{
    #region Attributes

    [Header("Connections")] public GameObject PopupSheet;

    public RawImage PopupSheetImgInfo;

    public RawImage[] PopupSheetImgSide;

    public AspectRatioFitter PopupSheetAspectRatio;

    public Texture2D BackgroundSprite;

    #endregion

    #region Socket Events

    private void Start()
    {
        PopupSheetImgInfo.texture = BackgroundSprite;
        for (var i = 0; i < PopupSheetImgSide.Length; i++) PopupSheetImgSide[i].texture = BackgroundSprite;
    }

    #endregion

    #region Click Events

    public void OnClickSheetImg(int id)
    {
        // The id indexes PopupSheetImgSide directly, so it must lie between 0 and the array length
        // minus one.
        ImgZoom.OpenZoom(PopupSheetImgSide[id].texture);
    }

    public bool CheckOpenLink(string link)
    {
        DBug.NOT_YET_IMPLEMENTED();
        return false;
    }

    public void CloseSheet()
    {
        PopupSheet.SetActive(false);
    }

    #endregion
}
