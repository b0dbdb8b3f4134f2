/*
 * Passes the vistas spawned on the mesh to VistaLocationAdmin. On set-up it takes the mesh vista
 * spawner from the project controller and publishes the current instances at once. It also
 * subscribes to the spawner's location changes, so every change publishes the instances again. The
 * published list follows the order of the spawner's ordered dictionary.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Development;

using Quamelor.BaseDALMERA.Character.Vista;

using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.ArchDALMERA.Placeable;
namespace Quamelor.ArchDALMERA.Project
{
  public class VistaNavigation : ProjectComponent
  {
    #region Data

    /// <summary>
    /// Assigned in OnSetUp; RefreshNavigation reads it, so it can run only after set-up.
    /// </summary>
    [Header("Connections")]
    protected VistaSpawner_OnMesh Spawner_Mesh = null;

    protected IdOrderedDictionary<PlaceableDataId, VistaInstance> SpawnedInstances = new IdOrderedDictionary<PlaceableDataId, VistaInstance>();

    #endregion

    #region Scene Components

    #endregion

    protected override ProjectStates[] PossibleRequirements
    {
      get
      {
        return new ProjectStates[]{
          ProjectStates.ModulesSetUp
        }
         ;
      }
    }

    #region Refresh

    protected void RefreshNavigation()
    {
      // Replaces the held dictionary with the spawner's current one on every refresh.
      SpawnedInstances = Spawner_Mesh.GetSpawnedInstances_Ordered();
      List<IVistaInstance> vistas = new List<IVistaInstance>();
      foreach(KeyValuePair<Id<PlaceableDataId>, VistaInstance> pair in SpawnedInstances)
      {
        vistas.Add(pair.Value);
      }
      // A new list is built and passed on each refresh, holding only the instance values in
      // dictionary order.
      VistaLocationAdmin.Instance.SetAvaillableVistas(vistas);
    }

    #endregion

    #region Management


    #region Refresh Cycle


    protected void OnLocationsChanged()
    {
      RefreshNavigation();
    }

    #endregion


    #endregion

    #region Module Implementation

    #region settup, build, remove, clear
    protected override void OnSetUp(BaseController controller)
    {
      base.OnSetUp(controller);

      Spawner_Mesh = ProjectController.VistaSpawner_OnMesh;

      // Publishes before subscribing, so vistas that were already spawned are available without
      // waiting for a change event.
      RefreshNavigation();


      {
        VistaSpawner_OnMesh spawner = Spawner_Mesh;
        spawner.OnLocationsChanged_Delegate += OnLocationsChanged;
      }
    }

    protected override void OnBuild(BaseController controller)
    {
    }

    protected override void OnRemove()
    {
    }

    protected override void OnClear()
    {
      // Empties the held dictionary; the next location change fills it again from the spawner.
      SpawnedInstances.Clear();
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
