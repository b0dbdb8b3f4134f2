/*
 * Keeps an enabled state for each placement layer in the project database and raises
 * EnDisablePlacementLayerEvent when a layer's state flips. OnApplyData calls RefreshFromDatabase,
 * which rebuilds the states and then updates them against the current model and layer toggle
 * states. OnSetUp subscribes to the model toggler's enter/leave delegate and the layer toggler's
 * enable event. Each of these re-runs the matching target refresh, so layers follow model and
 * layer visibility. GetEnabledLayers exposes the result, for example to the spawner's
 * GetEnabledLocations.
 */
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project
{
    public class PlacementLayerToggler : ProjectComponent
    {
        /// <summary>
        /// Handlers receive the placement layer id and its new enabled state.
        /// </summary>
        public delegate void EnDisablePlacementLayerDelegate(Id<PlacementLayerId> placementLayerId, bool doEnable);
        public EnDisablePlacementLayerDelegate EnDisablePlacementLayerEvent;

        /// <summary>
        /// Holds one state per placement layer, keyed by id; RefreshFromDatabase rebuilds it in
        /// full.
        /// </summary>
        IdDictionary<PlacementLayerId, PlacementLayerState> LayerStates = new IdDictionary<PlacementLayerId, PlacementLayerState>();

        protected override ProjectStates[] PossibleRequirements
        {
            get
            {
                // The only state this component lists as a requirement is LayersSetUp.
                return new ProjectStates[]
                {
                    ProjectStates.LayersSetUp,
                };
            }
        }
        private void RefreshAllTargets()
        {
            RefreshModelTargets();
            RefreshLayerTargets();
        }

        private void RefreshModelTargets()
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.PlacementLayerToggler::RefreshModelTargets", VerbosityLevel.VerboseLog, false);

            PlacementTargetState<ModelController, ModelDataslot> targetStates =
                new(ProjectController.ModelToggler.GetModelStates<ModelController>(),
                ProjectController.ProjectInstance.GetModelController,
                ProjectController.GetProjectDatabase().ModelDataslots);

            // Only the States dictionary of the combined target state is passed on to each
            // placement layer.
            RefreshTargets(PlacementTargetType.Model, targetStates.States);
        }

        private void RefreshLayerTargets()
        {
            PlacementTargetState<LayerController, LayerDataslot> targetStates =
                new(ProjectController.LayerToggler.GetLayerStates(),
                ProjectController.ProjectInstance.GetLayerController,
                ProjectController.GetProjectDatabase().LayerDataslots);

            RefreshTargets(PlacementTargetType.Layer, targetStates.States);
        }
        /// <summary>
        /// Records each layer's enabled state, updates its targets, then reads the state again. The
        /// event fires only when the state changed. A layer that goes from enabled to disabled
        /// raises (id, false), and layers whose state did not change raise nothing.
        /// </summary>
        private void RefreshTargets(PlacementTargetType targetType, IdDictionary<DataslotId, bool> targetStates)
        {
            DBug.Log("TargetStates (" + targetType.ToString() + "Dataslots: IsEnabled): " + targetStates.ToString(), "Quamelor.ArchDALMERA.Project.PlacementLayerToggler::RefreshTargets", VerbosityLevel.VerboseLog, false);

            foreach (KeyValuePair<Id<PlacementLayerId>, PlacementLayerState> placementLayerStateKvp in LayerStates)
            {
                bool isEnabled = placementLayerStateKvp.Value.GetIsEnabled();
                placementLayerStateKvp.Value.RefreshTargets(targetType, targetStates);
                bool isNowEnabled = placementLayerStateKvp.Value.GetIsEnabled();
                if (isNowEnabled != isEnabled)
                {
                    // Raising 'EnDisablePlacementLayerEvent'
                    EnDisablePlacementLayerEvent?.Invoke(
                        placementLayerStateKvp.Key,
                        isNowEnabled);
                }
            }
        }

        /// <summary>
        /// Both arguments are ignored, so any layer toggle re-evaluates all layer targets.
        /// </summary>
        protected void OnDeSpawnLayer(LayerController controller, bool doSpawn)
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.FeatureGeometry::OnDeSpawnLayer", VerbosityLevel.VerboseLog, false);

            RefreshLayerTargets();
        }

        protected void OnEnterLeaveModel(ModelController model, bool doEnter)
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.FeatureGeometry::OnEnterLeaveModel", VerbosityLevel.VerboseLog, false);

            // A null model triggers no refresh.
            if (model is not null)
            {
                RefreshModelTargets();
            }
        }
        public void RefreshFromDatabase()
        {
            DataAssetDictionary<PlacementLayerId, PlacementLayer> pldb = ProjectController.GetProjectDatabase().PlacementLayers;

            // Old states are dropped without raising events; later events only compare against the
            // newly built states.
            this.LayerStates.Clear();

            foreach (KeyValuePair<Id<PlacementLayerId>, PlacementLayer> kvp in pldb)
            {
                PlacementLayerState readLayerState = new PlacementLayerState(kvp.Value);
                // The key is rebuilt from the database key's long value.
                this.LayerStates.Add(new Id<PlacementLayerId>((long)kvp.Key), readLayerState);
            }

            // Targets are refreshed right after the rebuild, so new states take the current model
            // and layer toggles into account.
            RefreshAllTargets();
        }
        /// <summary>
        /// Builds a new list on each call, in the order LayerStates is enumerated.
        /// </summary>
        public IdList<PlacementLayerId> GetEnabledLayers()
        {
            IdList<PlacementLayerId> enabledLayers = new();
            foreach (KeyValuePair<Id<PlacementLayerId>, PlacementLayerState> entry in LayerStates)
            {
                if (entry.Value.GetIsEnabled())
                {
                    enabledLayers.Add(entry.Key);
                }
            }

            return enabledLayers;
        }
        protected override void OnSetUp(BaseController controller)
        {
            base.OnSetUp(controller);

            // ModelToggler and LayerToggler must already exist on the project controller when
            // SetUp runs, because both are used here.
            ProjectController.ModelToggler.OnEnterLeaveModelDelegate += OnEnterLeaveModel;
            ProjectController.LayerToggler.EnDisableLayerEvent += OnDeSpawnLayer;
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
            DBug.Log("", "Quamelor.ArchDALMERA.Project.PlacementLayerToggler::OnApplyData", VerbosityLevel.VerboseLog, false);

            // Each apply rebuilds the layer states from the database.
            RefreshFromDatabase();

            yield break;
        }
        protected override void OnSaveData()
        {
        }
    }
}
