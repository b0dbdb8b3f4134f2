/*
 * Placeable data for images, holding the geometry id that ImageTourGenerator copies into tour
 * locations.
 */
using UnityEngine;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.ArchDALMERA.Placeable;
namespace Quamelor.ArchDALMERA.Project
{
  public class ImagePlaceableData : BasePlaceableData
  {
    #region Data & Components

    /// <summary>
    /// Starts as Empty until it is assigned; ApplyGeometry reads it for each location.
    /// </summary>
    public Id<GeometryId> GeometryId = Id<GeometryId>.Empty;

    #endregion
  }
}
