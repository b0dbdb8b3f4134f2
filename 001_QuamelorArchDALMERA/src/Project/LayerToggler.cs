using System.Collections;
using System.Collections.Generic;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Project.Data;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// A Controller for toggling the visibility and Transparency of LayerControllers
    /// </summary>
    public class LayerToggler : ProjectComponent
    {
        #region Delegates
        /// <summary>
        /// doEnable is the new state; listeners are called only on an actual change.
        /// </summary>
        public delegate void EnDisableLayerDelegate(LayerController controller, bool doEnable);

        /// <summary>
        /// Called when a Layer gets enabled or disabled
        /// </summary>
        public EnDisableLayerDelegate EnDisableLayerEvent;
        #endregion //Delegates



        /// <summary>
        /// Loading waits for LayersSetUp, because every layer controller must already be registered
        /// to build LayerStates.
        /// </summary>
        protected override ProjectStates[] PossibleRequirements => new ProjectStates[] { ProjectStates.LayersSetUp };



        #region Variables

        /// <summary>
        /// Store if Layer is enabled (key: Layer's Id)
        /// </summary>
        private IdDictionary<ConnectionId, bool> LayerStates = new IdDictionary<ConnectionId, bool>();

        /// <summary>
        /// Store the configuration settings for the project. This populates and re-applies the values on ModelNode enter
        /// </summary>
        private ProjectLayerConfiguration Configuration;

        /// <summary>
        /// The currently entered model
        /// </summary>
        private ModelController ActiveModel;

        /// <summary>
        /// Return the state of ActiveModel
        /// </summary>
        /// <returns></returns>
        public bool GetHasActiveModel() { return (ActiveModel != null); }

        #endregion //Variables



        #region Logic


        #region Executing
        /// <summary>
        /// Called on Entering and Leaving ModelNodes
        /// </summary>
        /// <param name="model"></param>
        /// <param name="doEnter"></param>
        void OnEnterLeaveModel(ModelController model, bool doEnter)
        {
            // Logs whether the model is being entered or left.
            DBug.Log(doEnter, "Quamelor.ArchDALMERA.Project.LayerToggler::OnEnterNode", VerbosityLevel.Detail, false);

            // Entering with a null model disables every layer while ActiveModel is set to null.
            if (doEnter)
            {
                // ActiveModel is set before applying, since GetLayersOfModel reads it.
                ActiveModel = model;

                //if new ModelNode is null, disable all
                //else load its configuration
                ApplyConfiguration(model == null);
            }
            else
            {
                //Disable all and clean
                ApplyConfiguration(true);
                // Cleared after applying; layers are disabled while the old model is still
                // recorded.
                ActiveModel = null;
            }
        }



        /// <summary>
        /// Apply ModelNode Layer Configuration
        /// </summary>
        /// <param name="disableAll"></param>
        private void ApplyConfiguration(bool disableAll = false)
        {
            //Figure out what the connections are
            var layerControllers = ProjectController.ProjectInstance.GetLayerControllers();
            // An empty list when no model is active, so no layer is then enabled.
            var activeLayerIds = GetLayersOfModel();

            //Check the ModelNode's Layer Configuration
            foreach (var layerController in layerControllers)
            {
                // Every registered layer is visited, so layers of other models are switched off as
                // well.
                bool isActive = activeLayerIds.Contains(layerController.Key);
                // Enabled only when not forced off, the layer belongs to the active model, and the
                // configuration enables it.
                bool layerEnabled = !disableAll && isActive && Configuration.GetLayerEnabled(layerController.Key);
                // SetLayerState ignores unchanged states, so a layer that is already in place
                // fires no event.
                SetLayerState(layerController.Key, layerController.Value, layerEnabled);
            }
        }

        /// <summary>
        /// Enable or Disable a Layer (+enables or disables selecting the visible layers themselves)
        /// </summary>
        /// <param name="controller">The controller which's Layer state to change</param>
        /// <param name="doEnable">The wanted state of the Layer (true = Enable, false = Disable)</param>
        private void SetLayerState(Id<ConnectionId> id, LayerController controller, bool doEnable)
        {
            // Logged at Detail level on every call.
            DBug.Log("", "Quamelor.ArchDALMERA.Project.LayerToggler::SetLayerState", VerbosityLevel.Detail, false);
            // Ids that were missing when OnApplyData ran are logged and ignored.
            if (!LayerStates.ContainsKey(id)) { DBug.Log("Id does not exist: " + id, "Quamelor.ArchDALMERA.Project.LayerToggler::SetLayerState", VerbosityLevel.Error, false); return; }

            //Return if the desired state is equal to the current one
            if (doEnable == LayerStates[id]) { return; }

            // Logged only when the state actually changes.
            DBug.Log(id + ": " + doEnable, "Quamelor.ArchDALMERA.Project.LayerToggler::SetLayerState", VerbosityLevel.Detail, false);

            //Flip the bool saved in the array
            LayerStates[id] = doEnable;

            //Call Delegate
            EnDisableLayerEvent(controller, doEnable);
        }



        /// <summary>
        /// Toggle an Layer On or Off
        /// </summary>
        /// <param name="id"></param>
        public void ToggleLayer(Id<ConnectionId> id)
        {
            // Throws for an id missing from LayerStates, since the lookup uses the indexer.
            EnDisableLayer(id, !LayerStates[id]);
        }
        /// <summary>
        /// Enable or Disable a Layer
        /// </summary>
        /// <param name="id"></param>
        /// <param name="doEnable"></param>
        public void EnDisableLayer(Id<ConnectionId> id, bool doEnable)
        {
            // The configuration is changed first; visibility then follows from it, and only layers
            // of the active model can turn on.
            Configuration.EnDisableLayer(id, doEnable);
            // Re-applies to every layer, not just this id.
            ApplyConfiguration(false);
        }
        #endregion //Executing


        #region Getters
        /// <summary>
        /// Returns all LayerOverlays of the active ModelNode
        /// </summary>
        /// <returns></returns>
        protected IdList<ConnectionId> GetLayersOfModel()
        {
            // A new empty list when no model is active.
            if (!GetHasActiveModel()) { return new IdList<ConnectionId>(); }
            // Ids come from the active model's connection in the project database.
            return LayerAdministration.GetLayerIdsOfModel(ProjectController.GetProjectDatabase(), ActiveModel.Connection);
        }

        /// <summary>
        /// Return states
        /// </summary>
        public IdDictionary<ConnectionId, bool> GetLayerStates()
        {
            return LayerStates;
        }

        /// <summary>
        /// Return all Layers of the active node and sort them by their "Group"
        /// </summary>
        /// <returns></returns>
        public IdOrderedDictionary<LayerGroupId, List<Id<ConnectionId>>> GetModelLayersByGroups()
        {
            //Create an array list for all categories that returns which Layers belong to it
            var layersOfGroup = new IdOrderedDictionary<LayerGroupId, List<Id<ConnectionId>>>();

            // Groups are visited in database order, so the result keeps that order.
            ProjectDatabase database = ProjectController.GetProjectDatabase();
            // When there is no active model the result is empty.
            IdList<ConnectionId> activeIds = GetLayersOfModel();

            //Populate array list with all category keys
            foreach (var group in database.LayerGroups)
            {
                foreach (var layerId in activeIds)
                {
                    // Each layer's group is looked up in LayerConnections by its id.
                    Id<LayerGroupId> groupIdOfLayer = database.LayerConnections.GetId(layerId).GroupId;
                    //Each group is stored only once
                    if(groupIdOfLayer == group.Key)
                    {
                        //Check wether category already exists
                        if (!layersOfGroup.ContainsKey(group.Key))
                        {
                            //Add category also to the Dictionary, because it clearly doesn't exist
                            layersOfGroup.Add(group.Key, new List<Id<ConnectionId>>());
                        }
                        //Add LayerOverlay to the List of belonging to its Category
                        layersOfGroup.GetId(group.Key).Add(layerId);
                    }
                }
            }

            // Groups with no layer of the active model are left out.
            return layersOfGroup;
        }
        #endregion //Getters

        #endregion //Logic



        #region Component Virtual Functions
        /// <summary>
        /// The delegate is hooked up at setup, before data loads; entering a model before
        /// OnApplyData ends finds no Configuration.
        /// </summary>
        protected override void OnSetUp(BaseController controller)
        {
            // Base setup runs first so ProjectController is available for the subscription.
            base.OnSetUp(controller);
            // ModelToggler must already exist on the project controller at this point.
            ProjectController.ModelToggler.OnEnterLeaveModelDelegate += OnEnterLeaveModel;
        }



        /// <summary>
        /// Nothing to build for this component.
        /// </summary>
        protected override void OnBuild(BaseController controller)
        {
        }



        /// <summary>
        /// Nothing to release on removal.
        /// </summary>
        protected override void OnRemove()
        {
        }



        /// <summary>
        /// LayerStates is emptied here.
        /// </summary>
        protected override void OnClear()
        {
            LayerStates.Clear();
        }



        /// <summary>
        /// Nothing to gather.
        /// </summary>
        protected override void OnGatherData()
        {
        }



        /// <summary>
        /// Runs once LayersSetUp is set, so every layer controller is already registered.
        /// </summary>
        public override IEnumerator OnApplyData()
        {
            // Logged at Detail level for tracing the load order.
            DBug.Log("", "Quamelor.ArchDALMERA.Project.LayerToggler::OnApplyData", VerbosityLevel.Detail, false);
            // Every registered layer starts out disabled.
            var layerControllers = ProjectController.ProjectInstance.GetLayerControllers();
            // Dictionary Add throws on a duplicate key, so a second run without clearing fails
            // here.
            foreach(var controller in layerControllers)
            {
                // Logged once per layer.
                DBug.Log("Add state for Layer: " + controller.Key, "Quamelor.ArchDALMERA.Project.LayerToggler::OnApplyData", VerbosityLevel.Verbose, false);
                // Adds a disabled entry for each layer.
                LayerStates.Add(controller.Key, false);
            }

            // The states are ready before Configuration is created.
            DBug.Log("Loading complete", "Quamelor.ArchDALMERA.Project.LayerToggler::OnApplyData", VerbosityLevel.Detail, false);

            //Apply the default Configuration (all off)
            Configuration = new ProjectLayerConfiguration(ProjectController.Data.GetData());
            // Configuration is created just above from the current project data.
            DBug.Log("Done", "Quamelor.ArchDALMERA.Project.LayerToggler::OnApplyData", VerbosityLevel.Detail, false);
            // Finishes in a single step.
            yield break;
        }



        /// <summary>
        /// Layer states are not saved.
        /// </summary>
        protected override void OnSaveData()
        {
        }
        #endregion //Component Virtual Functions
    }
}
