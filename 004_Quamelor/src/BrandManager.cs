/*
 * Holds the two Branding assets and applies the selected one to the viewer and exit screens.
 * Selecting a brand looks up its Branding, stores it, and copies the brand's logo, logo aspect
 * ratio and powered-by flag onto the connected UI. Other components reach the selection through a
 * static WorldReference set in Awake. Awake picks the default brand when none has been chosen, so
 * the UI connections must be assigned before it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrandManager : MonoBehaviour
{
    public static BrandManager WorldReference = null;

    #region Connections
    [Header("Connections")]
    public Image ProjSelLogo;
    public Image ViewerLogo;
    public AspectRatioFitter ViewerLogoAspect;
    public Image ViewerPoweredBy;
    public Image ExitLogo;
    public AspectRatioFitter ExitLogoAspect;
    public Branding BrandingQuamelor;
    public Branding BrandingDraronia;
    #endregion

    #region Initialisation
    public const BrandType DefaultBrandType = BrandType.Quamelor;
    protected bool IsSetUp = false;
    protected bool IsAwoken = false;
    #endregion

    #region Status
    private Branding SelectedBranding;
    protected BrandType SelectedBrand = BrandType.None;
    #endregion

    #region Brand selection and utility

    /// <summary>
    /// If true, the current brand configuration is neither quamelor nor be the default.
    /// </summary>
    public bool GetUsesCustomBrand()
    {
        return SelectedBrand != BrandType.Quamelor;
    }

    #endregion

    #region Initialization
    /// <summary>
    /// Guarded by IsAwoken, so SetUp and Unity's own Awake call run the body only once, whichever
    /// comes first. A brand picked through SelectBrand before Awake is kept, because SelectedBrand
    /// is then no longer None.
    /// </summary>
    protected void Awake()
    {
        if (IsAwoken == false)
        {
            IsAwoken = true;
            WorldReference = this;

            if (SelectedBrand == BrandType.None)
            {
                SelectBrand(DefaultBrandType);
            }
        }
    }

    public void SetUp()
    {
        Awake();
        IsSetUp = true;
    }
    #endregion

    #region Private Functions
    private void BrandInterface()
    {
        Sprite logo_Sprite = SelectedBranding.Logo;
        // Divides the x of the sprite rect's max corner by its y. For a rect that starts at the
        // texture origin this is width over height, so a 400 by 100 logo gives 4.
        float aspectRatio = SelectedBranding.Logo.rect.max.x / SelectedBranding.Logo.rect.max.y;
        ViewerLogo.sprite = logo_Sprite;
        ViewerLogoAspect.aspectRatio = aspectRatio;
        ViewerPoweredBy.gameObject.SetActive(SelectedBranding.PoweredByQuamelor);
        ExitLogo.sprite = logo_Sprite;
        ExitLogoAspect.aspectRatio = aspectRatio;
    }
    #endregion

    #region Getting Branding

    public void SelectBrand(BrandType brand)
    {
        SelectedBrand = brand;
        SelectedBranding = GetBranding(brand);

        BrandInterface();
    }

    public Branding GetBranding()
    {
        return SelectedBranding;
    }

    /// <summary>
    /// Any brand other than Draronia, None included, falls back to the Quamelor branding.
    /// </summary>
    public Branding GetBranding(BrandType brand)
    {
        Branding result;
        switch (brand)
        {
            case BrandType.Draronia:
                result = BrandingDraronia;
                break;
            default:
                result = BrandingQuamelor;
                break;
        }
        return result;
    }
    #endregion

    #region Utility
    public void ShowHideInterface(bool doShow)
    {
        ViewerLogo.gameObject.SetActive(doShow);
        // The powered-by image appears only when both doShow and the brand's flag are true. The
        // exit logo is not touched here.
        ViewerPoweredBy.gameObject.SetActive(doShow && SelectedBranding.PoweredByQuamelor);
    }
    #endregion

    #region Icon

    /// <summary>
    /// Falls back to the Quamelor icon when the chosen brand has none.
    /// </summary>
    public Texture2D GetAppIcon(BrandType brandType)
    {
        Texture2D result = GetBranding(brandType).Icon;
        // If the Quamelor icon is null as well, null is returned.
        if (result == null) result = GetBranding(BrandType.Quamelor).Icon;
        return result;
    }

    #endregion
}
