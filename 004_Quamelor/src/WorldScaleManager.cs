/*
 * Keeps static scale state and publishes it as global shader floats and the shadow distance. The
 * scale uniforms are set as reciprocals, and the shadow distance is derived from a model size
 * divided by the world scale. Awake registers the instance and sets the defaults: both scales at 1
 * and a shadow distance of 400. SetSunBias needs that instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldScaleManager : MonoBehaviour
    {
    [Header("Connections")]
    public Light SunLight;

    private static float ModeScale = 1f;
    private static float StyleScale = 1f;
    private static float ActiveRulerScale = 1f;
    private static float WorldScale = 1f;
    private static bool UseRuler;

    private static WorldScaleManager WorldReference;

    protected bool IsAwoken;



    public static float GetModeScale()
    {
        return ModeScale;
    }
    public static float GetStyleScale()
    {
        return StyleScale;
    }
    public static bool GetUseRuler()
    {
        return UseRuler;
    }


    protected void Awake()
    {
        if (!IsAwoken)
        {
            IsAwoken = true;
            WorldReference = this;
            SetShaderScales(1f, 1f);
            SetRenderScale(1f, 200f, 1f);
        }
    }

    private static void SetShaderScales(float worldScale, float styleScale)
    {
        // Reciprocals are stored, so a world scale of 2 gives _WorldScale 0.5.
        Shader.SetGlobalFloat("_WorldScale", 1f/worldScale);
        Shader.SetGlobalFloat("_StyleScale", 1f/styleScale);
    }

    public static void SetModeScale(float newScale, bool useRuler, float styleScale = 1f)
    {
        ModeScale = newScale;
        StyleScale = styleScale;

        UseRuler = useRuler;

        // For example, ModeScale 4 with ActiveRulerScale 1 gives WorldScale 4, so _WorldScale
        // becomes 0.25.
        WorldScale = ModeScale / ActiveRulerScale;
        SetShaderScales(WorldScale, StyleScale); 
    }


    public static void SetRenderScale(float worldScale, float modelScaleRuler, float shadowDistInProjSizes = 1f)
    {
        // Awake's call gives 200 × 2 × 1 / 1 = 400; with worldScale 4 the same call gives 100.
        QualitySettings.shadowDistance = modelScaleRuler * 2f * shadowDistInProjSizes / worldScale;

        Shader.SetGlobalFloat("_ShadowDistance", QualitySettings.shadowDistance);
        Shader.SetGlobalFloat("_ShadowFade", 0.05f);
    }


    public static void SetSunBias(float bias, float biasNor)
    {
        // Needs an awoken instance; otherwise WorldReference is null.
        WorldReference.LocalSetSunBias(bias, biasNor);
    }
    private void LocalSetSunBias(float bias, float biasNor)
    {
        SunLight.shadowBias = bias;
        SunLight.shadowNormalBias = biasNor;
    }
}
