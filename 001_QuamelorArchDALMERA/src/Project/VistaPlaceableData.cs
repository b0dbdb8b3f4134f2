/*
 * Declares a vista placeable data type that adds no members to BasePlaceableData.
 */
using UnityEngine;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.ArchDALMERA.Placeable;
namespace Quamelor.ArchDALMERA.Project
{
  public class VistaPlaceableData : BasePlaceableData
  {
    #region Data & Components
    #endregion
  }
}
