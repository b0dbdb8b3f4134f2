/*
 * Stores one brand's name, logo, icon, fonts and palette as inspector fields, and builds Button
 * ColorBlocks from the five background colors. The defaults form a grey ramp from white down to
 * black, so a brand that is not configured still renders in greys.
 */
using UnityEngine;
using UnityEngine.UI;

public class Branding : MonoBehaviour
{
    #region Data
    [Header("Brand")]
    public string BrandName = string.Empty;
    public Sprite Logo;
    public Texture2D Icon;
    /// <summary>
    /// BrandManager reads this flag to show or hide the powered-by image.
    /// </summary>
    public bool PoweredByQuamelor = true;
    #endregion

    #region Connections
    [Header("Font")]
    public Font FontRegular;
    public Font FontSubHeadline;
    public Font FontHeadline;
    #endregion

    #region Attributes
    [Header("Text Colors")]
    public Color TextColHighlighted = new Color32(255, 255, 255, 255);
    public Color TextColActive = new Color32(170, 170, 170, 255);
    public Color TextColMid = new Color32(114, 114, 114, 255);
    public Color TextColInactive = new Color32(67, 67, 67, 255);

    [Header("Background Colors")]
    public Color BackgrColHighlighted = new Color32(170, 170, 170, 255);
    public Color BackgrColActive = new Color32(114, 114, 114, 255);
    public Color BackgrColSelected = new Color32(67, 67, 67, 255);
    public Color BackgrColMid = new Color32(22, 22, 22, 255);
    public Color BackgrColInactive = new Color32(0, 0, 0, 255);
    #endregion

    #region Status
    protected bool IsAwoken = false;
    #endregion

    #region Event Functions
    /// <summary>
    /// All three interactive variants share the same hover (Active), pressed (Highlighted) and
    /// disabled (Inactive) colors and differ only in the normal color. It is Selected here,
    /// Inactive in GetButtonColActive and Mid in GetButtonColUnHighlighted. With the defaults, this
    /// button rests at grey 67, lightens to 114 on hover and to 170 when pressed.
    /// </summary>
    public ColorBlock GetButtonColHighlighted()
    {
        return new ColorBlock()
        {
            normalColor = BackgrColSelected,
            highlightedColor = BackgrColActive,
            pressedColor = BackgrColHighlighted,
            disabledColor = BackgrColInactive,
            colorMultiplier = 1.0f,
            fadeDuration = 0.1f
        };
    }

    public ColorBlock GetButtonColActive()
    {
        return new ColorBlock()
        {
            normalColor = BackgrColInactive,
            highlightedColor = BackgrColActive,
            pressedColor = BackgrColHighlighted,
            disabledColor = BackgrColInactive,
            colorMultiplier = 1.0f,
            fadeDuration = 0.1f
        };
    }

    public ColorBlock GetButtonColUnHighlighted()
    {
        return new ColorBlock()
        {
            normalColor = BackgrColMid,
            highlightedColor = BackgrColActive,
            pressedColor = BackgrColHighlighted,
            disabledColor = BackgrColInactive,
            colorMultiplier = 1.0f,
            fadeDuration = 0.1f
        };
    }

    /// <summary>
    /// Every state uses the mid color, so the button shows no visual change on hover, press or
    /// disable.
    /// </summary>
    public ColorBlock GetButtonColInactive()
    {
        return new ColorBlock()
        {
            normalColor = BackgrColMid,
            highlightedColor = BackgrColMid,
            pressedColor = BackgrColMid,
            disabledColor = BackgrColMid,
            colorMultiplier = 1.0f,
            fadeDuration = 0.1f
        };
    }
    #endregion

    #region Initialization

    /// <summary>
    /// Only sets the IsAwoken flag, once.
    /// </summary>
    protected void Awake()
    {
        if (IsAwoken == false)
        {
            IsAwoken = true;
        }
    }

    public void SetUp()
    {
        Awake();
    }
    #endregion
}
