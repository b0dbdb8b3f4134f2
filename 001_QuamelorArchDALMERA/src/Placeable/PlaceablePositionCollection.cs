/*
 * Holds every placement position of a project in three dictionaries, one per position kind (mesh,
 * image, list), and round-trips itself through the project's JSON node type. The query methods
 * return all positions of one kind, or filter them by a single layer or by a set of layers.
 * GetAllDataIdsByLayer merges the data ids referenced by all three kinds.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;
using System.Collections.Generic;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Placeable
{
	[System.Serializable]
	public class PlaceablePositionCollection : ScriptableObject, Quamelor.BaseDALMERA.JSON.IJSONSerializable
	{
		public Quamelor.BaseDALMERA.JSON.JSONNode ToJSON()
		{
			Quamelor.BaseDALMERA.JSON.JSONNode returnObject = Quamelor.BaseDALMERA.JSON.JSONNode.Empty();
			// JsonUtility writes the plain fields first. The three dictionaries then replace
			// whatever it produced under their names with their own JSON form, and that node is
			// what gets returned.
			Quamelor.BaseDALMERA.JSON.JSONNode itemsObject = Quamelor.BaseDALMERA.JSON.JSONNode.Parse(JsonUtility.ToJson(this));
			itemsObject["MeshPositions"] = MeshPositions.ToJSON();
			itemsObject["ImagePositions"] = ImagePositions.ToJSON();
			itemsObject["ListPositions"] = ListPositions.ToJSON();
			return itemsObject;
		}

		public void ParseJSON(Quamelor.BaseDALMERA.JSON.JSONNode value)
		{
			// The dictionaries parse their own sub-nodes after the overwrite, so their parsed
			// content is what remains.
			JsonUtility.FromJsonOverwrite(value.ToString(), this);
			MeshPositions.ParseJSON(value["MeshPositions"]);
			ImagePositions.ParseJSON(value["ImagePositions"]);
			ListPositions.ParseJSON(value["ListPositions"]);
		}

		public DataAssetDictionary<PlaceablePositionId, MeshPlaceablePosition> MeshPositions = new DataAssetDictionary<PlaceablePositionId, MeshPlaceablePosition>();
		public DataAssetDictionary<PlaceablePositionId, ImagePlaceablePosition> ImagePositions = new DataAssetDictionary<PlaceablePositionId, ImagePlaceablePosition>();
		public DataAssetDictionary<PlaceablePositionId, ListPlaceablePosition> ListPositions = new DataAssetDictionary<PlaceablePositionId, ListPlaceablePosition>();

        /// <summary>
        /// Builds a new list, in the original order, of the positions whose layer id equals the
        /// given one; no match yields an empty list.
        /// </summary>
        private List<T> FilterPositionsByLayer<T>(List<T> positions, Id<PlacementLayerId> layer) where T : BasePlaceablePosition
        {
            List<T> results = new List<T>();
            foreach (T position in positions)
            {
                if (position.PlacementLayerId == layer) { results.Add(position); }
            }
            return results;
        }

        /// <summary>
        /// Works like the single-layer filter but keeps positions whose layer is in the set; an
        /// empty set yields an empty list.
        /// </summary>
        private List<T> FilterPositionsByLayers<T>(List<T> positions, IdList<PlacementLayerId> layers) where T : BasePlaceablePosition
        {
            List<T> results = new List<T>();
            foreach (T position in positions)
            {
                if (layers.Contains(position.PlacementLayerId)) { results.Add(position); }
            }
            return results;
        }

        public List<MeshPlaceablePosition> GetPositions_OnMesh()
        {
            return MeshPositions.Values;
        }
        public List<MeshPlaceablePosition> GetPositions_OnMesh(Id<PlacementLayerId> layer)
        {
            return FilterPositionsByLayer<MeshPlaceablePosition>(GetPositions_OnMesh(), layer);
        }
        public List<MeshPlaceablePosition> GetPositions_OnMesh(IdList<PlacementLayerId> layers)
        {
            return FilterPositionsByLayers<MeshPlaceablePosition>(GetPositions_OnMesh(), layers);
        }

        public List<ImagePlaceablePosition> GetPositions_OnImage()
        {
            return ImagePositions.Values;
        }
        public List<ImagePlaceablePosition> GetPositions_OnImage(Id<PlacementLayerId> layer)
        {
            return FilterPositionsByLayer<ImagePlaceablePosition>(GetPositions_OnImage(), layer);
        }
        public List<ImagePlaceablePosition> GetPositions_OnImage(IdList<PlacementLayerId> layers)
        {
            return FilterPositionsByLayers<ImagePlaceablePosition>(GetPositions_OnImage(), layers);
        }

        public List<ListPlaceablePosition> GetPositions_OnList()
        {
            return ListPositions.Values;
        }
        public List<ListPlaceablePosition> GetPositions_OnList(Id<PlacementLayerId> layer)
        {
            return FilterPositionsByLayer<ListPlaceablePosition>(GetPositions_OnList(), layer);
        }
        public List<ListPlaceablePosition> GetPositions_OnList(IdList<PlacementLayerId> layers)
        {
            return FilterPositionsByLayers<ListPlaceablePosition>(GetPositions_OnList(), layers);
        }

        /// <summary>
        /// Collects distinct data ids in mesh, image, list order, keeping each id at its first
        /// occurrence. Example: mesh positions with data ids A and B plus an image position with A
        /// give [A, B].
        /// </summary>
        public IdList<PlaceableDataId> GetAllDataIdsByLayer(Id<PlacementLayerId> layer)
        {
            IdList<PlaceableDataId> dataIds = new IdList<PlaceableDataId>();
            foreach (MeshPlaceablePosition position in GetPositions_OnMesh(layer))
            {
                if (!dataIds.Contains(position.DataId)) { dataIds.Add(position.DataId); }
            }
            foreach (ImagePlaceablePosition position in GetPositions_OnImage(layer))
            {
                if (!dataIds.Contains(position.DataId)) { dataIds.Add(position.DataId); }
            }
            foreach (ListPlaceablePosition position in GetPositions_OnList(layer))
            {
                if (!dataIds.Contains(position.DataId)) { dataIds.Add(position.DataId); }
            }
            return dataIds;
        }
    }
}
