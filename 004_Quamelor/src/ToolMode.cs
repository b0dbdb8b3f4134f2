/*
 * Switches which tool panel is active and slides the two help sidebars. Update eases a shared
 * offset by SidebarMoveSpeed per second toward one of three targets: the hidden offset when the
 * sidebars are hidden, the help offset when help is shown, and zero otherwise. Hiding has priority
 * over help. HideSidebars also remembers which custom controllers were active so it can restore
 * them, and both it and ToggleHelp pass the change on to ToolsAdvanced.
 */
using Quamelor.Packages.InterfaceDALMERA.EditorInterface;
using UnityEngine;

public class ToolMode : MonoBehaviour
{
    public GameObject OverviewPanel;

    public GameObject ModelPanel;

    public GameObject LayerPanel;

    public GameObject SunPanel;

    public GameObject SettingsPanel;

    /// <summary>
    /// Switched off while the sidebars are hidden and restored afterwards to their earlier active
    /// states.
    /// </summary>
    public GameObject[] CustomControllers;

    public RectTransform HelpTransL;

    public RectTransform HelpTransR;

    private ToolModes CurrentMode;

    private bool DisplayHelp;

    private bool SidebarsHidden;

    private float SidebarMoveSpeed = 1000f;

    private float TargetHelpOffset = 300f;

    private float TargetHiddenOffset = -110f;

    private float CurrentSidebarOffset;

    private bool[] CustomControllerWasActive;

    private void Update()
    {
        // Each step is clamped so the offset lands exactly on its target. At 1000 units per second
        // and a 0.016 s frame, a step is 16, so going from 0 to the help offset of 300 takes 18
        // full steps to 288 and a final step of 12.
        float loc_Step = Time.deltaTime * SidebarMoveSpeed;
        if (SidebarsHidden)
        {
            loc_Step *= -1;
            loc_Step = Mathf.Max(loc_Step, TargetHiddenOffset - CurrentSidebarOffset);
        }
        else
        if (DisplayHelp)
        {
            loc_Step = Mathf.Min(loc_Step, TargetHelpOffset - CurrentSidebarOffset);
        } else
        if (CurrentSidebarOffset > 0)
        {
            loc_Step *= -1;
            loc_Step = Mathf.Max(loc_Step, -CurrentSidebarOffset);
        }
        else
        {
            loc_Step = Mathf.Min(loc_Step, -CurrentSidebarOffset);
        }
        // Once the target is reached the step is zero, so both RectTransforms are only rewritten
        // while moving.
        if (loc_Step != 0)
        {
            CurrentSidebarOffset += loc_Step;
            // The left panel is inset from the left edge and the right panel from the right edge
            // by the same offset, and both get a size of 0.
            HelpTransL.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, CurrentSidebarOffset, 0);
            HelpTransR.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, CurrentSidebarOffset, 0);
        }

    }

    public void ToggleHelp()
    {
        DisplayHelp = !DisplayHelp;
        ToolsAdvanced.ShowHideHelp(DisplayHelp);
    }

    public void HideSidebars(bool doHide)
    {
        // Acts only on a real change. Because SidebarsHidden starts false, showing always follows
        // a hide that has filled CustomControllerWasActive for the same controllers.
        if (SidebarsHidden != doHide)
        {
            SidebarsHidden = doHide;
            if (SidebarsHidden)
            {
                CustomControllerWasActive = new bool[CustomControllers.Length];
                for (int i = 0, c = CustomControllers.Length; i< c; i++)
                {
                    CustomControllerWasActive[i] = CustomControllers[i].activeSelf;
                    CustomControllers[i].SetActive(false);
                }
            }
            else
            {
                for (int i = 0, c = CustomControllers.Length; i< c; i++)
                {
                    CustomControllers[i].SetActive(CustomControllerWasActive[i]);
                }
            }
            ToolsAdvanced.ShowHide(!doHide);
        }
    }

    /// <summary>
    /// Integer overload for UI event bindings. A value with no matching case deactivates the
    /// current panel and activates none.
    /// </summary>
    public void SetTool(int modeID)
    {
        SetTool((ToolModes)modeID);
    }

    public void SetTool(ToolModes mode)
    {
        // Deactivates the current mode's panel before activating the new one, so at most one of
        // the five panels stays on. Choosing the same mode turns its panel off and back on.
        switch(CurrentMode)
        {
            case ToolModes.Overview:
                OverviewPanel.SetActive(false);
                break;
            case ToolModes.Model:
                ModelPanel.SetActive(false);
                break;
            case ToolModes.Layer:
                LayerPanel.SetActive(false);
                break;
            case ToolModes.Sun:
                SunPanel.SetActive(false);
                break;
            case ToolModes.Settings:
                SettingsPanel.SetActive(false);
                break;
        }
        CurrentMode = mode;
        switch(CurrentMode)
        {
            case ToolModes.Overview:
                OverviewPanel.SetActive(true);
                break;
            case ToolModes.Model:
                ModelPanel.SetActive(true);
                break;
            case ToolModes.Layer:
                LayerPanel.SetActive(true);
                break;
            case ToolModes.Sun:
                SunPanel.SetActive(true);
                break;
            case ToolModes.Settings:
                SettingsPanel.SetActive(true);
                break;
        }
    }
}
