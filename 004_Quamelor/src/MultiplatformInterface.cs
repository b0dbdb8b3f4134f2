/*
 * Configures every connected fullscreen CanvasScaler once in Awake according to the running
 * platform, and publishes itself as WorldReference. Desktop players and editors get screen-size
 * scaling. Mobile and WebGL log a warning and then receive the same desktop settings. Any other
 * platform leaves the scalers untouched and only logs a warning.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Development;
using UnityEngine.UI;
public class MultiplatformInterface : MonoBehaviour
{
    public static MultiplatformInterface WorldReference = null;
    #region Initialization
    protected bool IsAwoken = false;
    #endregion

    #region Attributes
    [Header("Connections")]
    public CanvasScaler[] FullscreenCanvasScalers = new CanvasScaler[] { };
    #endregion


    #region Initialization

    protected void Awake()
    {
        if (IsAwoken == false)
        {
            IsAwoken = true;
            WorldReference = this;
            ApplyInterfaceScale();
        }
    }

    private void ApplyInterfaceScale()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.LinuxEditor:
            case RuntimePlatform.LinuxPlayer:
                // Null entries in the array are skipped inside ConfigureScalerDesktop.
                for (int i = 0; i < FullscreenCanvasScalers.Length; i++)
                {
                    ConfigureScalerDesktop(FullscreenCanvasScalers[i]);
                }
                break;
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.WebGLPlayer:
                for (int i = 0; i < FullscreenCanvasScalers.Length; i++)
                {
                    ConfigureScalerMobile(FullscreenCanvasScalers[i]);
                }
                break;
            default:
                DBug.Log("Platform not supported", "Quamelor.BaseDALMERA.Interface.MultiplatformInterface::ConfigureScaler", VerbosityLevel.Warning, false);
                break;
        }
    }

    private void ConfigureScalerDesktop(CanvasScaler scaler)
    {
        if (scaler == null)
        {
            return;
        }

        // With a 2560x2160 reference and a match of 0.5, the width and height ratios weigh
        // equally. On a 1280x1080 screen both ratios are 0.5, so the UI is scaled by 0.5.
        Vector2 referenceResolution = new Vector2(2560, 2160);
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = referenceResolution;
        scaler.matchWidthOrHeight = 0.5f;
        scaler.referencePixelsPerUnit = 100;
    }

    private void ConfigureScalerMobile(CanvasScaler scaler)
    {
        DBug.Log("Not yet supported", "Quamelor.BaseDALMERA.Interface.MultiplatformInterface::ConfigureScalerMobile", VerbosityLevel.Warning, false);
        // Logs one warning per scaler, then applies the desktop settings to it.
        ConfigureScalerDesktop(scaler);
    }
    #endregion

}
