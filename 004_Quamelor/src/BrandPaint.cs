/*
 * Paints its own GameObject with colors from the currently selected branding. Each of the three
 * style choices that is not none looks up a Button, Image or Text on the same object and assigns
 * the matching ColorBlock or color. Colors are read once in Start from
 * BrandManager.WorldReference, so that manager must have run Awake first. A later brand change
 * does not repaint this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrandPaint : MonoBehaviour
{
    #region Attributes
    [Header("Attributes")]
    public StyleButton ApplyButton;
    public StyleBackground ApplyBackground;
    public StyleText ApplyText;
    #endregion

    #region Event functions
    protected void Start()
    {
        ApplyStyle();
    }
    #endregion

    #region Utility
    private void ApplyStyle()
    {
        // GetBranding() returns whatever SelectBrand stored. A null result skips all painting.
        Branding ChosenBranding = BrandManager.WorldReference.GetBranding();
        if (ChosenBranding != null)
        {
            // Button, background and text styles are handled independently. A missing component
            // turns its section into a silent no-op.
            if (ApplyButton != StyleButton.none)
            {
                Image targetImg = GetComponent<Image>();
                if (targetImg != null)
                {
                    // The Button's color tint multiplies with the Image color, so white leaves the
                    // branded ColorBlock as the only source of color. If a background style is
                    // also set, that section overwrites this white afterwards.
                    targetImg.color = Color.white; //prevents double-painting
                }

                Button targetButton = GetComponent<Button>();
                if (targetButton != null)
                {
                    // Each style maps to one of the four ColorBlock builders on Branding. The
                    // blocks differ mainly in their normal color.
                    switch (ApplyButton)
                    {
                        case StyleButton.none:
                            break;
                        case StyleButton.ButtonHighlighted:
                            targetButton.colors = ChosenBranding.GetButtonColHighlighted();
                            break;
                        case StyleButton.ButtonColActive:
                            targetButton.colors = ChosenBranding.GetButtonColActive();
                            break;
                        case StyleButton.ButtonColUnHighlighted:
                            targetButton.colors = ChosenBranding.GetButtonColUnHighlighted();
                            break;
                        case StyleButton.ButtonColInactive:
                            targetButton.colors = ChosenBranding.GetButtonColInactive();
                            break;
                        default:
                            break;
                    }
                }
            }
            if (ApplyBackground != StyleBackground.none)
            {
                Image targetImg = GetComponent<Image>();
                if (targetImg != null)
                {
                    // Background styles copy one branding color straight into Image.color, with no
                    // tint transition involved.
                    switch (ApplyBackground)
                    {
                        case StyleBackground.none:
                            break;
                        case StyleBackground.BackgrColHighlighted:
                            targetImg.color = ChosenBranding.BackgrColHighlighted;
                            break;
                        case StyleBackground.BackgrColActive:
                            targetImg.color = ChosenBranding.BackgrColActive;
                            break;
                        case StyleBackground.BackgrColSelected:
                            targetImg.color = ChosenBranding.BackgrColSelected;
                            break;
                        case StyleBackground.BackgrColMid:
                            targetImg.color = ChosenBranding.BackgrColMid;
                            break;
                        case StyleBackground.BackgrColInactive:
                            targetImg.color = ChosenBranding.BackgrColInactive;
                            break;
                        default:
                            break;
                    }
                }
            }
            if (ApplyText != StyleText.none)
            {
                Text targetText = GetComponent<Text>();
                if (targetText != null)
                {
                    // Text styles copy one of the branding's four text colors into the Text
                    // component.
                    switch (ApplyText)
                    {
                        case StyleText.none:
                            break;
                        case StyleText.TextColHighlighted:
                            targetText.color = ChosenBranding.TextColHighlighted;
                            break;
                        case StyleText.TextColActive:
                            targetText.color = ChosenBranding.TextColActive;
                            break;
                        case StyleText.TextColMid:
                            targetText.color = ChosenBranding.TextColMid;
                            break;
                        case StyleText.TextColInactive:
                            targetText.color = ChosenBranding.TextColInactive;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
    #endregion
}
