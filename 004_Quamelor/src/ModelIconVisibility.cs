/*
 * Holds one scene-wide flag for whether model icons are shown, flipped from a button. Awake
 * registers the instance that the static GetModelIconsVisible reads. Each toggle recolours the
 * button from the branding and makes every PopupIcon and SectionIcon that FindObjectsOfType
 * returns refresh its visibility.
 */
using UnityEngine;

using UnityEngine.UI;

using Quamelor.BaseDALMERA.Delegates;

using Quamelor.BaseDALMERA.Development;

public class ModelIconVisibility : MonoBehaviour
{
    private static ModelIconVisibility WorldReference;
    public Button Btn;
    public static float ModelIconBlendOutDelay = 3f;
    protected bool IsAwoken;
    private bool ModelIconsVisible = true;
    public static bool GetModelIconsVisible()
    {
        return WorldReference.ModelIconsVisible;
    }

    protected void Awake()
    {
        // The guard lets SetUp run Awake early without repeating the registration when Unity later
        // calls Awake on the same component.
        if (!IsAwoken)
        {
            IsAwoken = true;
            WorldReference = this;
        }
    }
    public void SetUp()
    {
        Awake();
    }

    private void ApplyModelIconVisibility()
    {
        var branding = BrandManager.WorldReference.GetBranding();
        // Visible icons give the button its unhighlighted colours, and hidden icons give it the
        // active colours.
        Btn.colors = ModelIconsVisible ? branding.GetButtonColUnHighlighted() : branding.GetButtonColActive();
        PopupIcon[] popupIcons = GameObject.FindObjectsOfType<PopupIcon>();
        foreach (var icon in popupIcons)
            icon.RefreshVisibility();

        SectionIcon[] sectionIcons = GameObject.FindObjectsOfType<SectionIcon>();
        foreach (var icon in sectionIcons)
            icon.RefreshVisibility();
    }

    public void ToggleModelIconVisibility()
    {
        ModelIconsVisible = !ModelIconsVisible;
        ApplyModelIconVisibility();
    }


}
