/*
 * Finds which layers belong to a model by scanning every layer connection in the project database
 * and keeping the keys whose ParentModel equals that model's Id. It also takes part in the
 * component lifecycle with ConnectionsLoaded as its requirement, but its hooks do nothing beyond
 * the base setup and a log entry. LayerToggler calls the lookup to get the layers of the model it
 * has entered.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data;
using Quamelor.ArchDALMERA.Project.Data;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// Administration of the project's layers
    /// </summary>
    public class LayerAdministration : ProjectComponent
    {
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.ConnectionsLoaded };



        /// <summary>
        /// Return the IDs of all Layers of the given Node (selected by Data)
        /// </summary>
        /// <param name="database"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static IdList<ConnectionId> GetLayerIdsOfModel(ProjectDatabase database, ModelConnection model)
        {
            var ids = new IdList<ConnectionId>();
            // A model with no layers gives an empty list, not null, and the keys come out in the
            // dictionary's enumeration order.
            foreach (var layerConnection in database.LayerConnections)
            {
                if (layerConnection.Value.ParentModel == model.Id)
                {
                    // For example, if layers A and B name this model as parent and C names
                    // another, the result holds only A and B.
                    ids.Add(layerConnection.Key);
                }
            }
            return ids;
        }

        #region Component Virtual Functions
        protected override void OnSetUp(BaseController controller)
        {
            base.OnSetUp(controller);
        }



        protected override void OnBuild(BaseController controller)
        {
        }



        protected override void OnRemove()
        {
        }



        protected override void OnClear()
        {
        }


        protected override void OnGatherData()
        {
        }



        public override IEnumerator OnApplyData()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.LayerAdministration::OnApplyData", VerbosityLevel.Detail, false);
            // This component holds no data to apply, so the coroutine ends at once.
            yield break;
        }


        protected override void OnSaveData()
        {
        }
        #endregion //Component Virtual Functions
    }
}
