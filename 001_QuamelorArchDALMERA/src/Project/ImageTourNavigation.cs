/*
 * Keeps an ImageTourNavigator in step with the tour built by ImageTourGenerator. On set-up it
 * takes whatever tour already exists, which may be none, and subscribes to OnTourGenerated. Each
 * new tour is then either handed to the existing navigator or used to create one, and a null tour
 * drops the navigator. When the navigator reports a location change, OnApplyLocation is raised.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.ImageTour;

using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.ArchDALMERA.Placeable;
namespace Quamelor.ArchDALMERA.Project
{
  /// <summary>
  /// Handles navigation through ImageTours
  /// </summary>
  public class ImageTourNavigation : ProjectComponent
  {
    #region Data

    /// <summary>
    /// Null until a tour exists, and again after a null tour or OnClear.
    /// </summary>
    public ImageTourNavigator Navigator = null;

    #endregion

    #region Event handlers

    public Raise OnApplyLocation = null;

    #endregion

    #region Scene Components

    #endregion

    protected override ProjectStates[] PossibleRequirements
    {
      get
      {
        return new ProjectStates[]{
          ProjectStates.FullDataMayBeLoaded  , ProjectStates.ModulesSetUp
        }
         ;
      }
    }

    #region Get/Set functions

    public ImageTourNavigator GetNavigator()
    {
      return Navigator;
    }

    #endregion

    #region Navigation Management
    /// <summary>
    /// Reuses the existing navigator where possible. The location-change callback is only passed
    /// when the navigator is constructed, so reuse keeps that callback in place.
    /// </summary>
    protected void RefreshNavigation(ImageTourData tour)
    {
      if (tour == null)
      {
        Navigator = null;
        return;
      }
      else
      { 

        if (Navigator == null)
        {
          Navigator = new ImageTourNavigator(
            tour,
            OnLocationChanged
          );
        }
        else
        {
          Navigator.SetTourData(tour);
        }
      }
    }

    #endregion

    #region Refresh Cycle

    protected void OnTourChanged(ImageTourData tour)
    {
      RefreshNavigation(tour);
    }

    #endregion

    #region Management

    protected void OnLocationChanged(ImageTourNavigator affectedNavigator)
    {
      OnApplyLocation?.Invoke();
    }
    #endregion

    #region Tourmanagement
    /// <summary>
    /// Returns true only when a navigator exists and its current location id is valid.
    /// </summary>
    public bool GetHasValidLocation()
    {
      // Current index is valid
      if (Navigator == null)
      {
        DBug.Log("Invalid Navigator. Probably the Tour hasn't been generated yet!", "Quamelor.ArchDALMERA.Project.ImageTourNavigation::GetHasValidLocation", VerbosityLevel.DEBUG);
        return false;
      }

      if (!Navigator.GetCurrentLocationId().IsValid)
      {
        DBug.Log("Invalid Location", "Quamelor.ArchDALMERA.Project.ImageTourNavigation::GetHasValidLocation", VerbosityLevel.DEBUG);
        return false;
      }
      return true;
    }

    #endregion

    #region Module Implementation

    #region settup, build, remove, clear
    protected override void OnSetUp(BaseController controller)
    {
      base.OnSetUp(controller);

      // This may be null if the generator has not built a tour yet; the subscription below
      // delivers later tours.
      ImageTourData tour = ProjectController.ImageTourGenerator.GetTour();
      RefreshNavigation(tour);

      {
        ImageTourGenerator imageTourGenerator = ProjectController.ImageTourGenerator;
        imageTourGenerator.OnTourGenerated += OnTourChanged;
      }
    }

    protected override void OnBuild(BaseController controller)
    {
    }

    protected override void OnRemove()
    {
    }

    /// <summary>
    /// The OnTourGenerated subscription stays in place, so the next generated tour creates a new
    /// navigator.
    /// </summary>
    protected override void OnClear()
    {
        Navigator = null;
    }
    #endregion

    #region data control
    protected override void OnGatherData()
    {
    }

    public override IEnumerator OnApplyData()
    {
        yield break;
    }

    protected override void OnSaveData()
    {
    }
    #endregion

    #endregion

    #region Ui-interaction

    #endregion

  }
}
