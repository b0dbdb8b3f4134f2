/*
 * Base UI component for one project lifecycle stage. Refresh compares the given active status with
 * StateType, shows this stage's panel only when they match, and tints StateDisplayImg with the
 * active or inactive colour. StateType is never set here; LifecycleApproval assigns it in its
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

using Quamelor.ArchStructureDALMERA;

public class LifecycleState : MonoBehaviour
{
    [Header("Connections | Interface")]
    public GameObject Panel;
    public Image StateDisplayImg;

    protected ProjectLifecycleStatus StateType;
    protected bool IsActiveState;
    
    protected void GetColActive(out Color col)
    {
        // TryParseHtmlString always writes to col, so the caller's starting value is overwritten
        // whether or not the parse succeeds.
        ColorUtility.TryParseHtmlString("#434343FF", out col);
    }

    protected void GetColInactive(out Color col)
    {
        ColorUtility.TryParseHtmlString("#161616FF", out col);

    }

    public void Refresh(ProjectLifecycleStatus activeState)
    {
        // The result is kept in a field so subclasses can read it after base.Refresh, as
        // LifecycleApproval does.
        IsActiveState = (activeState == StateType) ? true : false;
        Panel.SetActive(IsActiveState);
        RefreshStateDisplay();
    }

    protected void RefreshStateDisplay()
    {
        //State Display
        Color col = Color.magenta;
        if (IsActiveState)
        {
            GetColActive(out col);
        }
        else
        {
            GetColInactive(out col);
        }
        StateDisplayImg.color = col;
    }
}
