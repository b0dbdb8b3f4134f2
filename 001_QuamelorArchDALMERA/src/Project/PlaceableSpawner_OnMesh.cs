using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchDALMERA.Project.Data;

namespace Quamelor.ArchDALMERA.Project
{
    /// <summary>
    /// Class to extend with a concrete implementation of a PlacementLayer with a custom PlaceableInstance<br></br>
    /// Used to spawn instances of the placeable on a mesh in the scene.
    /// </summary>
    /// <typeparam name="I">Is the generic class of a PlaceableInstance</typeparam>
    /// <typeparam name="D">Is the generic class of the placeable data</typeparam>
    public class PlaceableSpawner_OnMesh
        <I, D> : PlaceableInstanceSpawner<I, D>
        where
        I : PlaceableInstance<D>
        where D : BasePlaceableData
    {
        /// <summary>
        /// Name of the child transform that holds the placeables under each controller; subclasses
        /// can override it to use a different container.
        /// </summary>
        protected virtual string ParentName { get { return "Placement"; } }

        protected override void SpawnPlacementLayer(Id<PlacementLayerId> placementLayerId)
        {
            PlacementLayer placementLayer = ProjectController.GetProjectDatabase().PlacementLayers[placementLayerId];

            PlaceablePositionCollection positionCollection = GetPositionCollection();

            // The positions collected for this layer pass through GetPositionsOnLayer before they
            // are spawned.
            SpawnMeshPositions(
                placementLayerId,
                placementLayer,
                GetPositionsOnLayer(
                    placementLayerId,
                    positionCollection.GetPositions_OnMesh(placementLayerId)));
        }

        private void SpawnMeshPositions(Id<PlacementLayerId> layerId, PlacementLayer layer, List<MeshPlaceablePosition> positions)
        {
            // Model targets spawn first and layer targets second, and both append to the same
            // per-layer list in SpawnedInstances.
            SpawnModelPositions(layerId, layer, positions);
            SpawnLayerPositions(layerId, layer, positions);
        }

        private void SpawnModelPositions(Id<PlacementLayerId> layerId, PlacementLayer layer,
            List<MeshPlaceablePosition> positions)
        {
            DBug.Log($"PlacementLayerId: {layerId}", "Quamelor.ArchDALMERA.Project.PlaceableSpawner_OnMesh::SpawnModelPositions", VerbosityLevel.SuperVerboseLog, false);
            // Get PlacementModels
            if (!layer.SelectedDataslotIds.ContainsKey(PlacementTargetType.Model))
            {
                DBug.Log("PlacementLayer doesn't contain targets for this targetType", "Quamelor.ArchDALMERA.Project.PlaceableSpawner_OnMesh::SpawnModelPositions", VerbosityLevel.SuperVerboseLog, false);
                return;
            }

            // Combines the current model toggle states, the controller lookup and the model
            // dataslots so the enabled targets can be resolved.
            PlacementTargetState<ModelController, ModelDataslot> targetStates =
                new(ProjectController.ModelToggler.GetModelStates<ModelController>(),
                ProjectController.ProjectInstance.GetModelController,
                ProjectController.GetProjectDatabase().ModelDataslots);

            List<ModelController> models = targetStates.GetEnabledControllers(layer, PlacementTargetType.Model);
            List<Transform> modelParents = GetPlacementParents(models);

            // Every position is spawned once under each parent. For example, 3 positions and 2
            // enabled models give 6 instances.
            foreach (MeshPlaceablePosition position in positions)
            {
                SpawnPosition(PlacementTargetType.Model, layerId, position, modelParents);
            }
        }

        private void SpawnLayerPositions(Id<PlacementLayerId> layerId, PlacementLayer layer,
            List<MeshPlaceablePosition> positions)
        {
            DBug.Log($"PlacementLayerId: {layerId}", "Quamelor.ArchDALMERA.Project.PlaceableSpawner_OnMesh::SpawnLayerPositions", VerbosityLevel.SuperVerboseLog, false);
            // Get PlacementLayers
            if (!layer.SelectedDataslotIds.ContainsKey(PlacementTargetType.Layer))
            {
                DBug.Log("PlacementLayer doesn't contain targets for this targetType", "Quamelor.ArchDALMERA.Project.PlaceableSpawner_OnMesh::SpawnLayerPositions", VerbosityLevel.SuperVerboseLog, false);
                return;
            }

            PlacementTargetState<LayerController, LayerDataslot> targetStates =
                new(ProjectController.LayerToggler.GetLayerStates(),
                ProjectController.ProjectInstance.GetLayerController,
                ProjectController.GetProjectDatabase().LayerDataslots);

            // Despite the variable name, these are layer controllers resolved from the layer
            // toggle states.
            List<LayerController> models = targetStates.GetEnabledControllers(layer, PlacementTargetType.Layer);
            List<Transform> modelParents = GetPlacementParents(models);


            foreach (MeshPlaceablePosition position in positions)
            {
                SpawnPosition(PlacementTargetType.Layer, layerId, position, modelParents);
            }
        }

        private void SpawnPosition(PlacementTargetType type, Id<PlacementLayerId> layer, MeshPlaceablePosition position, List<Transform> parents)
        {
            DBug.Log("", "Quamelor.ArchDALMERA.Project.PlaceableSpawner_OnMesh::SpawnPosition", VerbosityLevel.SuperVerboseLog, false);
            GameObject newInstanceGO;
            I instance; instance = default(I);

            // Makes sure the list for this layer exists before Add is called inside the loop.
            PrepareSpawnIndex(layer);

            foreach (Transform trans in parents)
            {
                newInstanceGO = new GameObject("Placeable");
                instance = AddInstanceComponent(newInstanceGO);
                // SetParent with its default argument keeps the object's world pose at the moment
                // it is parented.
                instance.transform.SetParent(trans);
                SpawnedInstances[layer].Add(instance);

                instance.SetUp(type, position, GetPlaceableData(position.DataId),
                        this.ProjectController.GetProjectDatabase().Infos.GetId);
            }
        }

        /// <summary>
        /// A layer id that is already present keeps its list, so instances from repeated spawns
        /// accumulate in it.
        /// </summary>
        private void PrepareSpawnIndex(Id<PlacementLayerId> layer)
        {
            if (!SpawnedInstances.ContainsKey(layer))
            {
                SpawnedInstances[layer] = new List<I>();
            }
        }
        /// <summary>
        /// DespawnPlacementLayer only empties each list and leaves its key, so the dictionary does
        /// not change while it is enumerated. The keys are removed afterwards by Clear.
        /// </summary>
        protected override void DespawnAll()
        {
            foreach (KeyValuePair<Id<PlacementLayerId>, List<I>> kvp in SpawnedInstances)
            {
                DespawnPlacementLayer(kvp.Key);
            }

            SpawnedInstances.Clear();
        }
        protected override void DespawnPlacementLayer(Id<PlacementLayerId> placementLayer)
        {
            // A layer id that is missing, null or has an empty list returns straight away.
            if (!GetLayerIsSpawned(placementLayer))
            {
                return;
            }

            foreach (I instance in SpawnedInstances[placementLayer])
            {
                // Unity's overloaded null check also skips instances whose objects have already
                // been destroyed.
                if (instance != null)
                {
                    instance.Destroy();
                }
            }

            // The key stays with an empty list, so PrepareSpawnIndex reuses it on the next spawn.
            SpawnedInstances[placementLayer].Clear();
        }
        protected Transform GetPlacementParent<C>(C controller) where C : BaseController
        {
            Transform parentTransform = controller.GetTransformer().GetWorldTransform();
            // Transform.Find looks up the container by name among the controller's world
            // transform's children, so repeated calls reuse one container.
            Transform child = parentTransform.Find(ParentName);

            if (child == null)
            {
                // A new container gets an identity local pose, so it matches the controller's
                // world transform.
                child = new GameObject(ParentName).transform;

                child.SetParent(parentTransform);
                child.localPosition = Vector3.zero;
                child.localRotation = Quaternion.identity;
                child.localScale = Vector3.one;
            }

            return child;
        }
        protected List<Transform> GetPlacementParents<T>(List<T> controllers) where T : BaseController
        {
            List<Transform> parents = new();

            foreach (T controller in controllers)
            {
                parents.Add(GetPlacementParent(controller));
            }

            return parents;
        }
        private bool GetLayerIsSpawned(Id<PlacementLayerId> layer)
        {
            return SpawnedInstances.ContainsKey(layer) && SpawnedInstances[layer] != null && SpawnedInstances[layer].Count > 0;
        }
        /// <summary>
        /// Returns positions for every placement layer the toggler reports as enabled, whether or
        /// not that layer has been spawned.
        /// </summary>
        public List<MeshPlaceablePosition> GetEnabledLocations()
        {
            return GetPositionCollection().GetPositions_OnMesh(ProjectController.PlacementLayerToggler.GetEnabledLayers());
        }
        protected I AddInstanceComponent(GameObject parent)
        {
            return parent.AddComponent<I>();
        }

        /// <summary>
        /// Collects the data of all live spawned instances, keyed by data Id. When several
        /// instances share an Id, only the first one met is kept.
        /// </summary>
        public override DataAssetOrderedDictionary<PlaceableDataId, D> GetActiveData()
        {
            DataAssetOrderedDictionary<PlaceableDataId, D> data = new();

            foreach (KeyValuePair<Id<PlacementLayerId>, List<I>> kvp in SpawnedInstances)
            {
                foreach (I instance in kvp.Value)
                {
                    if (instance == null) continue;

                    D d = instance.PlaceableData;

                    if (!data.ContainsKey(d.Id))
                    {
                        data.Add(instance.PlaceableData.Id, instance.PlaceableData);
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// Returns the field itself, so callers that change the dictionary change the spawner's
        /// state.
        /// </summary>
        public Dictionary<Id<PlacementLayerId>, List<I>> GetSpawnedInstances()
        {
            return SpawnedInstances;
        }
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
            base.OnClear();
        }
        protected override void OnGatherData()
        {

        }
        public override IEnumerator OnApplyData()
        {
            // Only logs; no spawning starts from this path.
            DBug.Log("", "Quamelor.ArchDALMERA.Project.PlaceableSpawner_OnMesh::OnApplyData", VerbosityLevel.VerboseLog, false);
            yield break;
        }
        protected override void OnSaveData()
        {

        }
    }
}
