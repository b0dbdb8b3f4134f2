/*
 * Extends the base spawner with a per-layer record of spawned instances and derives its data views
 * from them. SpawnedInstances maps each placement layer to the instances on it. GetActiveData and
 * GetSpawnedInstances_Ordered walk every layer, skip null entries and keep only the first entry
 * per placeable data id, so an instance found on two layers counts once. The ordered variant then
 * hands its result, together with the placeable database, to SyncDictionaryOrder.
 */
using UnityEngine;
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using Quamelor.ArchDALMERA.Placeable;

namespace Quamelor.ArchDALMERA.Project
{
    public class PlaceableInstanceSpawner<I, D> : PlaceableSpawner<D>
        where I : PlaceableInstance<D>
        where D : BasePlaceableData
    {
        public override DataAssetOrderedDictionary<PlaceableDataId, D> GetActiveData() {
            DataAssetOrderedDictionary<PlaceableDataId, D> activeAssetList = new DataAssetOrderedDictionary<PlaceableDataId, D>();
            // Layers are visited in Dictionary enumeration order, and the first instance met for a
            // given data id decides the stored data.
            foreach (KeyValuePair<Id<PlacementLayerId>, List<I>> eachPair in SpawnedInstances) {
                foreach (I instance in eachPair.Value) {
                    if (instance == null) { continue; }
                    D data = instance.PlaceableData;
                    if (!activeAssetList.ContainsKey(data.Id)) {
                        activeAssetList.Add(instance.PlaceableData.Id, instance.PlaceableData);
                    }
                }
            }
            return activeAssetList;
        }
        /// <summary>
        /// Collects the same way as GetActiveData but keeps the instances themselves, keyed by
        /// their data id.
        /// </summary>
        public IdOrderedDictionary<PlaceableDataId, I> GetSpawnedInstances_Ordered() {
            IdOrderedDictionary<PlaceableDataId, I> instances = new IdOrderedDictionary<PlaceableDataId, I>();
            foreach (KeyValuePair<Id<PlacementLayerId>, List<I>> eachPair in SpawnedInstances) {
                foreach (I instance in eachPair.Value) {
                    if (instance == null) { continue; }
                    if (!instances.ContainsKey(instance.PlaceableData.Id)) {
                        instances.Add(instance.PlaceableData.Id, instance);
                    }
                }
            }
            // The returned dictionary is whatever SyncDictionaryOrder produces from the collected
            // instances and GetPlaceableDatabase(), not the collection built above.
            return IdOrderedDictionary<PlaceableDataId, I>.SyncDictionaryOrder<IdOrderedDictionary<PlaceableDataId, I>, D>(instances, GetPlaceableDatabase());
        }


        /// <summary>
        /// Keyed by placement layer. Nothing in this class adds to it, and both readers above
        /// tolerate null entries inside the lists.
        /// </summary>
        [Header("Connections")]
        protected Dictionary<Id<PlacementLayerId>, List<I>> SpawnedInstances = new Dictionary<Id<PlacementLayerId>, List<I>>();
    }
}
