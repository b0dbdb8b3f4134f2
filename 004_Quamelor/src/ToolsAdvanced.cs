/*
 * Shows or hides the advanced tool buttons and their help through static calls that act on the
 * instance registered in Awake.
 */
using UnityEngine;


public class ToolsAdvanced : MonoBehaviour
{
    [Header("Connections")]
    public GameObject Buttons;
    public GameObject Help;

    protected bool IsAwoken;


    private static ToolsAdvanced WorldReference;
    private bool IsVisible;
    private bool HelpIsVisible;

    protected void Awake()
    {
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


    private void RefreshInterface()
    {
        Buttons.SetActive(IsVisible);
        // Help appears only while the buttons are visible and help is requested.
        Help.SetActive(IsVisible && HelpIsVisible);
    }

    public static void ShowHide(bool doShow)
    {
        // The settings can veto showing: when advanced tools are disabled, the buttons stay hidden
        // whatever the caller asks.
        bool show = doShow && SettingsManager.GetAdvancedToolsEnabled();
        WorldReference.IsVisible = show;
        WorldReference.RefreshInterface();
    }

    public static void ShowHideHelp(bool doShow)
    {
        WorldReference.HelpIsVisible = doShow;
        WorldReference.RefreshInterface();
    }
}
