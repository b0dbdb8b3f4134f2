/*
 * Holds two on/off settings, convention mode and advanced tools, exposed through static getters on
 * the instance registered in Awake. A toggle flips the field, stores 1 or 0 in PlayerPrefs under
 * the option name, shows IconOn or IconOff in the linked text, and runs an optional callback. For
 * advanced tools, that callback shows or hides ToolsAdvanced. LoadBoolOption applies a stored
 * value only if its key exists.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    // Accessed Objects
    private static SettingsManager WorldReference;

    [Header("Connections | Interface")]
    public UnityEngine.UI.Text IconConventionMode;
    public UnityEngine.UI.Text IconAdvancedTools;

    [Header("Attributes")]
    public string IconOff = string.Empty;
    public string IconOn = string.Empty;

    // System
    protected bool IsAwoken;

    // Settings
    private bool ConventionModeEnabled;

    private bool AdvancedToolsEnabled;
    #region Attributes
    /// <summary>
    /// Precondition: an instance must have run Awake or SetUp, otherwise WorldReference is null.
    /// </summary>
    public static bool GetConventionModeEnabled()
    {
        return WorldReference.ConventionModeEnabled;
    }
    public static bool GetAdvancedToolsEnabled()
    {
        return WorldReference.AdvancedToolsEnabled;
    }
    #endregion


    #region Baseclasses
    protected void Awake()
    {
        // Only the first call on each instance registers it, so SetUp before Unity's Awake does
        // not register twice.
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
    public void RefreshDeviceSettings()
    {
    }

    public void RefreshDeviceProjectSettings()
    {
    }
    #endregion


    #region Logic
    private delegate void DelToggleOption(bool newValue);

    private void LoadBoolOption(string optionName, bool savePerProject, ref bool option, UnityEngine.UI.Text onOffText, DelToggleOption action)
    {
        string completeName = optionName;
        // Without a stored key, the field keeps its current value and the text is not touched.
        if (PlayerPrefs.HasKey(completeName))
        {
            // A stored 1 means on; any other stored value reads as off.
            option = PlayerPrefs.GetInt(completeName) == 1;
            ApplyBoolOption(optionName, savePerProject, option, onOffText, action);
        }
    }
    /// <summary>
    /// ref lets this one helper flip whichever field the caller passes.
    /// </summary>
    private void ToggleBoolOption(string optionName, bool savePerProject, ref bool option, UnityEngine.UI.Text onOffText, DelToggleOption action)
    {
        option = !option;
        ApplyBoolOption(optionName, savePerProject, option, onOffText, action);
    }
    private void ApplyBoolOption(string optionName, bool savePerProject, bool currentBool, UnityEngine.UI.Text onOffText, DelToggleOption action)
    {
        string completeName = optionName;
        PlayerPrefs.SetInt(completeName, currentBool ? 1 : 0);
        onOffText.text = currentBool ? IconOn : IconOff;
        // Convention mode passes null, so only the stored value and the text change.
        if (action != null)
        {
            action(currentBool);
        }
    }
    #endregion


    #region Settings
    private void ApplyAdvancedTools(bool newValue)
    {
        ToolsAdvanced.ShowHide(newValue);
    }
    #endregion

    #region Interface
    public void ToggleConventionMode()
    {
        ToggleBoolOption("ConventionModeEnabled", true, ref ConventionModeEnabled, IconConventionMode, null);
    }
    public void ToggleAdvancedTools()
    {
        ToggleBoolOption("AdvancedToolsEnabled", true, ref AdvancedToolsEnabled, IconAdvancedTools, ApplyAdvancedTools);
    }
    #endregion
}
