/*
 * Holds a project's persisted data as one asset: project, model and layer connections with their
 * dataslots, layer groups, placement layers, placeable data and position collections per type,
 * info entries and geometry. SetUp fills the fields that have no initializer, using the project
 * metadata. ToJSON and ParseJSON write and read each member under a key equal to its field name,
 * in the same order. ParseJSON fills the existing objects, so the dataslot and position
 * collections must be assigned, as SetUp does, before it runs.
 */
using System;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.ArchStructureDALMERA;
using Quamelor.ArchDALMERA.Placeable;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class ProjectDatabase : DataAsset<ProjectId>
	{
		public int DatabaseVersion = 0;

		// Connections | Project
		// ---------------
		[Header("Connection | Project")]
		public ProjectDataslot ProjectDataslot ;

		// Connections | Model
		// --------------
		[Header("Connection | Model")]
		public DataAssetOrderedDictionary<ConnectionId,ModelConnection>	ModelConnections		= new DataAssetOrderedDictionary<ConnectionId, ModelConnection>();
		/// <summary>
		/// Looked up by id, for example by the image importer through ContainsKey and GetId.
		/// </summary>
		public DataAssetDictionary<DataslotId,ModelDataslot>			ModelDataslots		= new DataAssetDictionary<DataslotId, ModelDataslot>();

		// Connections | Layer
		// --------------
		[Header("Connection | Layer")]
		public DataAssetOrderedDictionary<ConnectionId,LayerConnection>		LayerConnections	= new DataAssetOrderedDictionary<ConnectionId, LayerConnection>();
		public DataAssetDictionary<DataslotId,LayerDataslot>				LayerDataslots		= new DataAssetDictionary<DataslotId, LayerDataslot>();
		/// <summary>
		/// ProjectLayerConfiguration creates one group entry per LayerGroups entry in iteration
		/// order and later reads IsLinked back through GetIndex at that same position, so this
		/// order ties the two together.
		/// </summary>
		public DataAssetOrderedDictionary<LayerGroupId,LayerGroup>			LayerGroups			= new DataAssetOrderedDictionary<LayerGroupId, LayerGroup>();

		/// <summary>
		/// Read-only alias for the asset Id, which SetUp sets from the project metadata.
		/// </summary>
		public Id<ProjectId> ProjectId		{ get { return Id; } }

		// Placeables | Layers
		// --------------
		[Header("Placeable | PlaceableLayer")]
		public DataAssetDictionary<PlacementLayerId,PlacementLayer> PlacementLayers = new DataAssetDictionary<PlacementLayerId, PlacementLayer>();

		// Placeables | Feature
		// --------------
		[Header("Placeable | Feature")]
		public PlaceablePositionCollection FeaturePositions;

		// Placeables | Image
		// --------------
		[Header("Placeable | Image")]
		public DataAssetOrderedDictionary<PlaceableDataId,ImagePlaceableData> ImagePlaceableData = new DataAssetOrderedDictionary<PlaceableDataId,ImagePlaceableData>();
		/// <summary>
		/// The image importer replaces this collection with a new empty one before each import.
		/// </summary>
		public PlaceablePositionCollection ImagePositions;

		// Placeables | Section
		// --------------
		[Header("Placeable | Section")]
		public PlaceablePositionCollection SectionPositions;

		// Placeables | Node
		// --------------
		[Header("Placeable | Node")]
		public PlaceablePositionCollection NodePositions;

		// Placeables | Cutout
		// --------------
		[Header("Placeable | Cutout")]
		public DataAssetOrderedDictionary<PlaceableDataId,CutoutPlaceableData> CutoutPlaceableData	= new DataAssetOrderedDictionary<PlaceableDataId,CutoutPlaceableData>();
		public PlaceablePositionCollection CutoutPositions;

		// Placeables | Vista
		// --------------
		[Header("Placeable | Vista")]
		public DataAssetOrderedDictionary<PlaceableDataId,VistaPlaceableData>	VistaPlaceableData	= new DataAssetOrderedDictionary<PlaceableDataId,VistaPlaceableData>();
		public PlaceablePositionCollection VistaPositions;

		// Placeables | Info
		// --------------
		[Header("Placeable | Info")]
		public PlaceablePositionCollection InfoPositions;

		// ---
		// Data
		// ---

		// Data | Infos
		[Header("Data | Infos")]
		public DataAssetDictionary<InfoId,InfoData> Infos	= new DataAssetDictionary<InfoId,InfoData>();

		// Data | Geometry
		[Header("Data | Geometry")]
		// To be filled by objects that use polygons:
		//   Projected Images
		//   Planar Images
		//   Mesh Deformations
		//   Cutouts
		//   Dynamic Polygons
		public DataAssetDictionary<GeometryId,MeshGeometry> MeshGeometry = new DataAssetDictionary<GeometryId,MeshGeometry>();
		/// <summary>
		/// The image importer adds one entry per image file and, before reimporting, removes the
		/// entries that the current image placeable data points to.
		/// </summary>
		public DataAssetDictionary<GeometryId,ImageGeometry> ImageGeometry = new DataAssetDictionary<GeometryId,ImageGeometry>();

		// ---
		// Access
		// ---
		public void SetUp(ProjectInstanceMetadata projectDataLocal)
		{
			Id								= projectDataLocal.Id;
			ProjectDataslot					= ScriptableObject.CreateInstance<ProjectDataslot>();
			// Instantiate clones the metadata's GeoLocation, so edits to the dataslot's geo data
			// don't reach the metadata object.
			ProjectDataslot.GeoData			= UnityEngine.Object.Instantiate(projectDataLocal.GeoLocation);
			ProjectDataslot.PreviewData		= ScriptableObject.CreateInstance<PreviewData>();
			// ToJSON and ParseJSON call into these collections directly, so they need to be
			// assigned before either runs.
			FeaturePositions				= ScriptableObject.CreateInstance<PlaceablePositionCollection>();
			ImagePositions					= ScriptableObject.CreateInstance<PlaceablePositionCollection>();
			SectionPositions				= ScriptableObject.CreateInstance<PlaceablePositionCollection>();
			NodePositions					= ScriptableObject.CreateInstance<PlaceablePositionCollection>();
			CutoutPositions					= ScriptableObject.CreateInstance<PlaceablePositionCollection>();
			VistaPositions					= ScriptableObject.CreateInstance<PlaceablePositionCollection>();
			InfoPositions					= ScriptableObject.CreateInstance<PlaceablePositionCollection>();
		}

		/// <summary>
		/// Writes the base fields, then every member under a key equal to its field name.
		/// </summary>
		public override Quamelor.BaseDALMERA.JSON.JSONNode ToJSON()
		{
			JSONNode link							= base.ToJSON();
			link["ProjectDataslot"]					= ProjectDataslot.ToJSON();
			link["ModelConnections"]				= ModelConnections.ToJSON();
			link["ModelDataslots"]					= ModelDataslots.ToJSON();
			link["LayerConnections"]				= LayerConnections.ToJSON();
			link["LayerDataslots"]					= LayerDataslots.ToJSON();
			link["LayerGroups"]						= LayerGroups.ToJSON();
			link["PlacementLayers"]					= PlacementLayers.ToJSON();
			link["FeaturePositions"]				= FeaturePositions.ToJSON();
			link["ImagePlaceableData"]				= ImagePlaceableData.ToJSON();
			link["ImagePositions"]					= ImagePositions.ToJSON();
			link["SectionPositions"]				= SectionPositions.ToJSON();
			link["NodePositions"]					= NodePositions.ToJSON();
			link["CutoutPlaceableData"]				= CutoutPlaceableData.ToJSON();
			link["CutoutPositions"]					= CutoutPositions.ToJSON();
			link["VistaPlaceableData"]				= VistaPlaceableData.ToJSON();
			link["VistaPositions"]					= VistaPositions.ToJSON();
			link["InfoPositions"]					= InfoPositions.ToJSON();
			link["Infos"]							= Infos.ToJSON();
			link["MeshGeometry"]					= MeshGeometry.ToJSON();
			link["ImageGeometry"]					= ImageGeometry.ToJSON();
			return link;
		}

		/// <summary>
		/// Reads keys in the same order as ToJSON, parsing into the current objects rather than
		/// creating new ones, so the containers and collections must already exist.
		/// </summary>
		public override void ParseJSON(Quamelor.BaseDALMERA.JSON.JSONNode value)
		{
			base.ParseJSON(value);
			// ProjectDataslot recreates its own geo and preview data while parsing.
			ProjectDataslot.ParseJSON(value["ProjectDataslot"]);
			ModelConnections.ParseJSON(value["ModelConnections"]);
			ModelDataslots.ParseJSON(value["ModelDataslots"]);
			LayerConnections.ParseJSON(value["LayerConnections"]);
			LayerDataslots.ParseJSON(value["LayerDataslots"]);
			LayerGroups.ParseJSON(value["LayerGroups"]);
			PlacementLayers.ParseJSON(value["PlacementLayers"]);
			FeaturePositions.ParseJSON(value["FeaturePositions"]);
			ImagePlaceableData.ParseJSON(value["ImagePlaceableData"]);
			ImagePositions.ParseJSON(value["ImagePositions"]);
			SectionPositions.ParseJSON(value["SectionPositions"]);
			NodePositions.ParseJSON(value["NodePositions"]);
			CutoutPlaceableData.ParseJSON(value["CutoutPlaceableData"]);
			CutoutPositions.ParseJSON(value["CutoutPositions"]);
			VistaPlaceableData.ParseJSON(value["VistaPlaceableData"]);
			VistaPositions.ParseJSON(value["VistaPositions"]);
			InfoPositions.ParseJSON(value["InfoPositions"]);
			Infos.ParseJSON(value["Infos"]);
			MeshGeometry.ParseJSON(value["MeshGeometry"]);
			ImageGeometry.ParseJSON(value["ImageGeometry"]);
		}

	}
}
