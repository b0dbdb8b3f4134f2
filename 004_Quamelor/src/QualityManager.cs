/*
 * At Start, turns shadows off and drops shadow resolution to low when DeviceCapabilities reports a
 * low-end device. EnDisableShadow switches shadows between all and none at any time.
 */
using Quamelor.BaseDALMERA.Capabilities;
using UnityEngine;
using UnityEngine.UI;

public class QualityManager : MonoBehaviour
    {
    protected bool IsAwoken;
    protected void Awake()
    {
        // The guard lets SetUp and Unity's Awake both call this while the body runs once.
        if (!IsAwoken)
        {
            IsAwoken = true;
        }
    }
    protected void Start()
    {
        ApplyDeviceCapabilities();
    }

    public void SetUp()
    {
        Awake();
    }

    public static void ApplyDeviceCapabilities()
    {
        // Only ever lowers settings; other devices keep the project's quality settings.
        if (DeviceCapabilities.Instance.GetLowEnd())
        {
            QualitySettings.shadows = ShadowQuality.Disable;
            QualitySettings.shadowResolution = ShadowResolution.Low;
        }
    }

    public static void EnDisableShadow(bool doEnable)
    {
        if(doEnable)
        {
            QualitySettings.shadows = ShadowQuality.All;
        }
        else
        {
            QualitySettings.shadows = ShadowQuality.Disable;
        }
    }
}
