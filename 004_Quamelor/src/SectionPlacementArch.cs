/*
 * Lets the user open one section at a time and move it with a slider. CurrentSectionID holds the
 * open section, or -1 for none, and indexes both CurrentSections and PosData. OnSelectSection
 * toggles, so selecting the section that is already open closes it. While dragging, Update shifts
 * the section every frame, and pushing the slider to either end closes it. RefreshPositions closes
 * any open section before it rebuilds the positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using Prirevo.AccountUtil;
using Prirevo.ProjectUtil;
using Prirevo.WeblinkUtil;

using Quamelor.BaseDALMERA.Development;
using Quamelor.Packages.InterfaceDALMERA;



public class SectionPlacementArch : SectionPlacement
{
    [Header("Connections")]
    public SectionArchMaterialManager SectionArchMatM;
    public GameObject SliderInterf;
    public Slider SectionSlider;
    public Text SectionNameText;

    /// <summary>
    /// Set in Awake so the static CloseSection can reach the instance.
    /// </summary>
    protected static SectionPlacementArch WorldReference;
    private bool IsDragging = false;
    private float CurrentSectionPos = 0f;
    protected List<SectionIcon> CurrentSections = new List<SectionIcon>();
    private float DragSpeed = 0.5f;

    private int CurrentSectionID = -1;


    protected override void Awake()
    {
        if (!IsAwoken)
        {
            base.Awake();
            WorldReference = this;
        }
    }

    protected void Update()  
    {
        if (CurrentSectionID != -1 && IsDragging)
        {
            // Reaching either end of the slider closes the section, because calling
            // OnSelectSection with the open ID toggles it off.
            if (Mathf.Abs(SectionSlider.value) >= 1)
            {
                OnSelectSection(CurrentSectionID);
            }

            else if (SectionSlider.value != 0)
            {
                // Speed grows with the square of the slider value and keeps its sign. Example:
                // value -0.5, DragSpeed 0.5 and deltaTime 0.02 give 0.25 * -1 * 0.5 * 0.02 =
                // -0.0025 per frame.
                CurrentSectionPos += Mathf.Pow(SectionSlider.value, 2) * Mathf.Sign(SectionSlider.value) * DragSpeed * Time.deltaTime;
                CurrentSections[CurrentSectionID].SetPos(CurrentSectionPos);
            }
        }
    }


    public void OnStartStopDrag(bool isDragging)
    {
        IsDragging = isDragging;
        SectionNameText.text = string.Empty;

        if (!IsDragging)
        {
            // Recentres the slider when the drag ends.
            SectionSlider.value = 0;
        }
    }

    public static void CloseSection()
    {
        if (WorldReference != null)
        {
            WorldReference.StopCurrentSection();
        }
    }

    /// <summary>
    /// Passing the current ID closes that section; with no open section (-1) the call changes
    /// nothing.
    /// </summary>
    private void StopCurrentSection()
    {
        OnSelectSection(CurrentSectionID);
    }

    public void OnSelectSection(int sectionID)
    {
        //Stop old
        if (CurrentSectionID != -1)
        {
            CurrentSections[CurrentSectionID].StartStop(false);
            SectionArchMatM.SetSectionMat(false);

            SectionSlider.value = 0;
            SliderInterf.SetActive(false);
        }

        // Every open or close starts the section again from position 0.
        CurrentSectionPos = 0;

        //Start new
        if (CurrentSectionID != sectionID)
        {
            CurrentSectionID = sectionID;
            CurrentSections[CurrentSectionID].StartStop(true);
            SectionArchMatM.SetSectionMat(true);
            SliderInterf.SetActive(true);

            // The display name is the NameFull entry of PosData, with its outer characters removed
            // by UnComment.
            SectionNameText.text = UnComment(PosData[sectionID]["NameFull"].ToString());
        }

        else
        {
            CurrentSectionID = -1;
        }
    }

    protected override void RefreshPositions()
    {
        if (PosData != null)
        {
            // Closes the open section first so that CurrentSectionID does not point into the
            // destroyed set.
            StopCurrentSection();

            DestroyPositions();
            SpawnPositions();
        }
    }

    protected override void SpawnPositions() { }
    

    /// <summary>
    /// Drops the first and last character, so a quoted "Hall" becomes Hall; empty input or the text
    /// null returns an empty string.
    /// </summary>
    private string UnComment(string text)
    {
        if (string.IsNullOrEmpty(text) || text == "null")
        {
            return string.Empty;
        }

        return text.Substring(1, text.Length - 2);
    }

    public bool GetHasActiveSection()
    {
        return CurrentSectionID != -1;
    }
}
