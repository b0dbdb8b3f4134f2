using System.IO;
using Quamelor.BaseDALMERA;
using Quamelor.ArchDALMERA.Placeable;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using System.Collections.Generic;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class ModelDatabaseConverter
	{
		#region Read Model Database


		#region Cutouts

		private static void LoadCutoutSections(ProjectDatabase data, JSONNode modelDatabase)
		{
			data.CutoutPlaceableData = new DataAssetOrderedDictionary<PlaceableDataId, CutoutPlaceableData>();
			data.CutoutPositions = ScriptableObject.CreateInstance<PlaceablePositionCollection>();

			for (int i = 0; i < modelDatabase["Models"].Count; i++)
			{
				var placementLayerId = GetModelLayerId<PlacementLayerId>(i);
				var modelScaleBase = modelDatabase["Models"][i]["ScaleBase"].AsFloat;

				for (int j = 0; j < modelDatabase["Models"][i]["SectionsCut"].Count; j++)
				{
					LoadCutoutSection(data, modelDatabase["Models"][i]["SectionsCut"][j], modelScaleBase, placementLayerId);
				}
			}
		}

		private static void LoadCutoutSection(ProjectDatabase data, JSONNode sectionData, float modelScaleBase, Id<PlacementLayerId> placementLayerId)
		{
			// Create Position
			var positionId = data.CutoutPositions.MeshPositions.AddToList();
			LoadCutoutPosition(data, positionId, sectionData, modelScaleBase, placementLayerId);
		}

		private static void LoadCutoutPosition(ProjectDatabase data, Id<PlaceablePositionId> positionId, JSONNode sectionData, float modelScaleBase, Id<PlacementLayerId> placementLayerId)
		{
			var position = data.CutoutPositions.MeshPositions[positionId];

			// Get Id in Sections CollectionDictionary by checking GroupID
			// If it not exist create entry and fill
			position.DataId = GetCutoutData(data.CutoutPlaceableData, data.ProjectId, new Id<CutoutGroupId>(sectionData["Group"].AsLong));

			position.PlacementLayerId = placementLayerId;

			position.RootTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
			position.ContentTransform = ScriptableObject.CreateInstance<GeometryTransformData>();

			position.RootTransform.Position = new Vector3(sectionData["PosX"].AsFloat, sectionData["PosY"].AsFloat, sectionData["PosZ"].AsFloat) * modelScaleBase;
			position.RootTransform.Rotation = Quaternion.Euler(new Vector3(0, sectionData["RotY"].AsFloat, 0));
		}

		private static Id<PlaceableDataId> GetCutoutData(DataAssetOrderedDictionary<PlaceableDataId, CutoutPlaceableData> data, Id<ProjectId> projectId, Id<CutoutGroupId> groupId)
		{
			var id = new Id<PlaceableDataId>((long)groupId);
			if (!data.ContainsKey(id))
			{
				data.Add(id);
				data.GetId(id).ProjectId = projectId;
				data.GetId(id).Group = groupId;
			}
			return id;
		}


		#endregion

		#region modelDataslot

		private static void LoadModelDataslots(ProjectDatabase data, JSONNode modelDatabase)
		{
			data.ModelDataslots = new DataAssetDictionary<DataslotId, ModelDataslot>();
			for (int i = 0; i < modelDatabase["Models"].Count; i++)
			{
				var currentId = GetModelLayerId<DataslotId>(i);

				data.ModelDataslots.Add(currentId, ScriptableObject.CreateInstance<ModelDataslot>());
				LoadModelDataslot(data.ModelDataslots[currentId], modelDatabase["Models"][i], currentId);

			}
		}

		private static void LoadModelDataslot(ModelDataslot data, JSONNode modelData, Id<DataslotId> id)
		{
			data.Id = id;

			var positionData = modelData["GeoPos"];

			if (!JSONNode.IsNullOrEmpty(positionData))
				data.MapsEnabled = positionData["GoogleEarthEnabled"].AsBool;

			data.TransformData = ScriptableObject.CreateInstance<GeometryTransformData>();
			LoadTransformFromModel(data.TransformData, modelData);
		}

		private static void LoadTransformFromModel(GeometryTransformData data, JSONNode modelData)
		{
			data.ScaleImport = modelData["ScaleBase"].AsFloat * Vector3.one; // On import, fall back to the base scale
			data.ScaleDisplay = (1 / modelData["ScaleRuler"].AsFloat) * Vector3.one; // at first import always adjust to 1m display
			data.Position = new Vector3(
				modelData["OffsetX"].AsFloat / data.ScaleDisplay.x,
				modelData["OffsetY"].AsFloat / data.ScaleDisplay.y,
				modelData["OffsetZ"].AsFloat / data.ScaleDisplay.z);
			DBug.Log(data.Position.ToString("0.000"), $"{typeof(ModelDatabaseConverter)}::LoadTransformFromModel", VerbosityLevel.High);
			data.Rotation = Quaternion.Euler(new Vector3(0, modelData["Rotation"].AsFloat, 0));
		}

		private static void LinkImages(ModelDataslot data, JSONNode modelData)
		{
		}

		private static void LinkPanos(ModelDataslot data, JSONNode modelData)
		{
		}

		#endregion

		#region Connections

		private static void LoadModelConnections(ProjectDatabase data, JSONNode modelDatabase)
		{
			data.ModelConnections = new DataAssetOrderedDictionary<ConnectionId, ModelConnection>();


			for (int i = 0; i < modelDatabase["Models"].Count; i++)
			{
				var connectionId = GetModelLayerId<ConnectionId>(i);

				data.ModelConnections.Add(connectionId, ScriptableObject.CreateInstance<ModelConnection>());
				LoadModelConnection(data.ModelConnections.GetId(connectionId), modelDatabase["Models"][i], connectionId);

				// Add thumbnail
				var imageId = data.ImageGeometry.AddToList();
				var imageName = $"ModelThumb{i:00}";
				data.ImageGeometry[imageId].GeometryName = imageName; 
				data.ImageGeometry[imageId].SetFileName($"{imageName}.jpg");

				var infoId = data.Infos.AddToList();
				data.Infos[infoId].DisplayName = modelDatabase["Models"][i]["Name"];
				data.Infos[infoId].ImageId = imageId;
				data.ModelConnections.GetId(connectionId).InfoId = infoId;

				var geoId = data.MeshGeometry.AddToList();
				data.MeshGeometry[geoId].SelectedGeometryPaths = new List<string>();
				data.MeshGeometry[geoId].SelectedGeometryPaths.Add($"model{i:00}");
				data.ModelConnections.GetId(connectionId).GeometryId = geoId;
			}	
		}

		private static void LoadModelConnection(ModelConnection data, JSONNode modelData, Id<ConnectionId> connectionId)
		{
			data.Id = new Id<ConnectionId>((long)connectionId);
			data.DataslotId = new Id<DataslotId>((long)connectionId);
		}


		private static void LoadLayerDataslots(ProjectDatabase data, JSONNode modelDatabase)
		{
			data.LayerDataslots = new DataAssetDictionary<DataslotId, LayerDataslot>();

			for (int modelIndex = 0; modelIndex < modelDatabase["Models"].Count; modelIndex++)
			{
				for (int layerIndex = 0; layerIndex < modelDatabase["Models"][modelIndex]["Layers"].Count; layerIndex++)
				{
					var currentId = GetModelLayerId<DataslotId>(modelIndex, layerIndex);
					data.LayerDataslots.Add(currentId, ScriptableObject.CreateInstance<LayerDataslot>());
					LoadLayerDataslot(data.LayerDataslots[currentId], modelDatabase["Models"][modelIndex]["Layers"][layerIndex], currentId);
				}
			}
		}

		private static void LoadLayerDataslot(LayerDataslot data, JSONNode layerData, Id<DataslotId> dataId)
		{
			data.Id = dataId;
		}

		private static void LoadLayerConnections(ProjectDatabase data, JSONNode modelDatabase)
		{
			data.LayerConnections = new DataAssetOrderedDictionary<ConnectionId, LayerConnection>();
			for (int modelIndex = 0; modelIndex < modelDatabase["Models"].Count; modelIndex++)
			{
				for (int layerIndex = 0; layerIndex < modelDatabase["Models"][modelIndex]["Layers"].Count; layerIndex++)
				{
					var connectionId = GetModelLayerId<ConnectionId>(modelIndex, layerIndex);
					data.LayerConnections.Add(connectionId, ScriptableObject.CreateInstance<LayerConnection>());
					LoadLayerConnection(data.LayerConnections.GetId(connectionId), modelDatabase["Models"][modelIndex]["Layers"][layerIndex], modelIndex, connectionId);
					DBug.Log("Index: " + (data.LayerConnections.Count - 1) + " Id: " + connectionId, $"{typeof(ModelDatabaseConverter)}::LoadLayerConnections", VerbosityLevel.Diagnostic);

					var infoId = data.Infos.AddToList();
					data.Infos[infoId].DisplayName = modelDatabase["Models"][modelIndex]["Layers"][layerIndex]["Name"];
					data.LayerConnections.GetId(connectionId).InfoId = infoId;

					var geoId = data.MeshGeometry.AddToList();
					data.MeshGeometry[geoId].SelectedGeometryPaths = new List<string>();
					data.MeshGeometry[geoId].SelectedGeometryPaths.Add($"layer{modelIndex:00}{layerIndex:00}");
					data.LayerConnections.GetId(connectionId).GeometryId = geoId;
				}
			}
		}

		private static void LoadLayerConnection(LayerConnection data, JSONNode layerData, int modelIndex, Id<ConnectionId> connectionId)
		{
			DBug.Log(connectionId.ToString(), $"{typeof(ModelDatabaseConverter)}::LoadLayerConnection", VerbosityLevel.Diagnostic);
			
			data.Id = new Id<ConnectionId>((long)connectionId);
			data.DataslotId = new Id<DataslotId>((long)connectionId);
			data.StartsEnabled = layerData["StartsEnabled"].AsBool;
			if (layerData["Visibility"].AsBool == true)
				data.ParentModel = GetModelLayerId<ConnectionId>(modelIndex);
			data.GroupId = GetModelLayerId<LayerGroupId>(modelIndex, layerData["GroupID"].AsInt);
		}


		private static void LoadLayerGroups(ProjectDatabase data, JSONNode modelDatabase)
		{
			data.LayerGroups = new DataAssetOrderedDictionary<LayerGroupId, LayerGroup>();
			for (int modelIndex = 0; modelIndex < modelDatabase["Models"].Count; modelIndex++)
			{
				for (int groupIndex = 0; groupIndex < modelDatabase["Models"][modelIndex]["LayerGroups"].Count; groupIndex++)
				{
					var layerGroupId = GetModelLayerId<LayerGroupId>(modelIndex, groupIndex);
					data.LayerGroups.Add(layerGroupId, ScriptableObject.CreateInstance<LayerGroup>());
					data.LayerGroups.GetId(layerGroupId).Id = layerGroupId;
					data.LayerGroups.GetId(layerGroupId).DisplayName = modelDatabase["Models"][modelIndex]["LayerGroups"][groupIndex]["Name"];
					data.LayerGroups.GetId(layerGroupId).IsLinked = modelDatabase["Models"][modelIndex]["LayerGroups"][groupIndex]["Linked"].AsBool;
				}
			}
		}

		#endregion


		#region Positions

		private static void LoadFeaturePositions(ProjectDatabase data, JSONNode modelDatabase)
		{
			data.FeaturePositions = ScriptableObject.CreateInstance<PlaceablePositionCollection>();

			for (int i = 0; i < modelDatabase["Models"].Count; i++)
			{
				var modelScaleBase = modelDatabase["Models"][i]["ScaleBase"].AsFloat;

				for (int j = 0; j < modelDatabase["Models"][i]["FeatureLayers"].Count; j++)
				{
					LoadFeatureLayer(data, modelDatabase["Models"][i]["FeatureLayers"][j], modelScaleBase, i);
				}
			}
		}

		private static void LoadFeatureLayer(ProjectDatabase data, JSONNode featureLayerData, float modelScaleBase, int modelIndex)
		{
			ReadFeatureLayerData(data, (string)featureLayerData["Name"], modelIndex, out int layerIndex, out string layerName, out PlacementTargetType targetType, out Id<DataslotId> dataslotId);
			var targetId = GetModelLayerId<PlacementLayerId>(modelIndex, layerIndex);

			for (int i = 0; i < featureLayerData["Features"].Count; i++)
			{
				LoadFeature(data, featureLayerData["Features"][i], modelScaleBase, targetId);
			}

		}

		private static void ReadFeatureLayerData(ProjectDatabase data, string inputLayerName, int modelIndex, out int layerIndex, out string name, out PlacementTargetType targetType, out Id<DataslotId> dataslotId)
		{
			layerIndex = -1;
			if (inputLayerName.Length < 2)
			{
				name = "Unnamed";
				targetType = PlacementTargetType.Model;
				dataslotId = Id<DataslotId>.Empty;
				return;
			}

			var mStr = modelIndex.ToString("00");
			if (inputLayerName == "Model")
			{
				targetType = PlacementTargetType.Model;
				name = inputLayerName + mStr;

				dataslotId = new Id<DataslotId>(modelIndex);

			}
			else
			{
				targetType = PlacementTargetType.Layer;

				layerIndex = int.Parse(inputLayerName.Substring(inputLayerName.Length - 2));

				var lStr = layerIndex.ToString("00");
				name = "Layer" + mStr + lStr;
				dataslotId = GetModelLayerId<DataslotId>(modelIndex, layerIndex);
			}
		}

		private static void LoadFeature(ProjectDatabase data, JSONNode featureData, float modelScaleBase, Id<PlacementLayerId> placementLayerId)
		{
			// Create Position
			var positionId = data.FeaturePositions.MeshPositions.AddToList();
			// Set DataId
			data.FeaturePositions.MeshPositions[positionId].DataId = new(featureData["ID"].AsLong); // (just the original FeatureId)
			data.FeaturePositions.MeshPositions[positionId].PlacementLayerId = placementLayerId;

			// Transforms are created in first assignment. (obvious but worth noting)
			data.FeaturePositions.MeshPositions[positionId].RootTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
			data.FeaturePositions.MeshPositions[positionId].ContentTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
			data.FeaturePositions.MeshPositions[positionId].RootTransform.Position = new Vector3(featureData["PosX"].AsFloat, featureData["PosY"].AsFloat, featureData["PosZ"].AsFloat) * modelScaleBase;
			data.FeaturePositions.MeshPositions[positionId].RootTransform.Rotation = new Quaternion(featureData["RotX"].AsFloat, featureData["RotY"].AsFloat, featureData["RotZ"].AsFloat, featureData["RotW"].AsFloat);
			data.FeaturePositions.MeshPositions[positionId].ContentTransform.ScaleImport = new Vector3(featureData["ScaleX"].AsFloat, featureData["ScaleY"].AsFloat, featureData["ScaleZ"].AsFloat) * modelScaleBase;
		}



		private static void LoadProjectDataslot(ProjectDatabase data, JSONNode modelDatabase)
		{
			LoadGeoPos(data.ProjectDataslot, modelDatabase);
			LoadPreview(data.ProjectDataslot, modelDatabase);
		}

		private static void LoadGeoPos(ProjectDataslot data, JSONNode modelDatabase)
		{
			if (JSONNode.IsNullOrEmpty(modelDatabase["Models"])
				|| JSONNode.IsNullOrEmpty(modelDatabase["Models"][0])
				|| JSONNode.IsNullOrEmpty(modelDatabase["Models"][0]["GeoPos"])
				)
				return;

			data.GeoData.Longitude = modelDatabase["Models"][0]["GeoPos"]["Longitude"].AsDouble;
			data.GeoData.Altitude = modelDatabase["Models"][0]["GeoPos"]["Altitude"].AsDouble;
			data.GeoData.Latitude = modelDatabase["Models"][0]["GeoPos"]["Latitude"].AsDouble;
			data.GeoData.Orientation = Quaternion.Euler(new (0, modelDatabase["Models"][0]["GeoPos"]["North"].AsFloat, 0));
		}


		private static void LoadPreview(ProjectDataslot data, JSONNode modelDatabase)
		{
			if (!JSONNode.IsNullOrEmpty(modelDatabase["ProjectSettings"]))
			{
				data.PreviewData.Color = ColorHelper.RainbowLerp(modelDatabase["ProjectSettings"]["PinColor"].AsFloat);
				data.ForceFullLoad = modelDatabase["ProjectSettings"]["PinForceModelLoad"].AsBool;
			}
			data.PreviewData.SourceTransformModel = new Id<ConnectionId>(0);
		}



		private static void LoadVistas(ProjectDatabase data, JSONNode modelDatabase)
		{
			data.VistaPlaceableData = new DataAssetOrderedDictionary<PlaceableDataId, VistaPlaceableData>();
			data.VistaPositions = ScriptableObject.CreateInstance<PlaceablePositionCollection>();

			for (int i = 0; i < modelDatabase["Models"].Count; i++)
			{
				var placementLayerId = GetModelLayerId<PlacementLayerId>(i);
				var modelScaleBase = modelDatabase["Models"][i]["ScaleBase"].AsFloat;

				int cnt = modelDatabase["Models"][i]["Vistas"].Count;

				if (cnt > 0)
				{
					for (int j = 0; j < cnt; j++)
					{
						LoadVista(data, modelDatabase["Models"][i]["Vistas"][j], modelScaleBase, placementLayerId);
					}
				}
				else
				{
					AddDefaultVista(data, placementLayerId);
				}


			}
		}

		private static void LoadVista(ProjectDatabase data, JSONNode vistaData, float modelScaleBase, Id<PlacementLayerId> placementLayerId)
		{
			// Create Position
			var positionId = data.VistaPositions.MeshPositions.AddToList();
			LoadVistaPosition(data, positionId, vistaData, modelScaleBase, placementLayerId);
		}

		private static void LoadVistaPosition(ProjectDatabase data, Id<PlaceablePositionId> positionId, JSONNode vistaData, float modelScaleBase, Id<PlacementLayerId> placementLayerId)
		{
			var position = data.VistaPositions.MeshPositions[positionId];

			position.DataId = AddVistaDataEntry(data.VistaPlaceableData);

			position.PlacementLayerId = placementLayerId;

			position.RootTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
			position.ContentTransform = ScriptableObject.CreateInstance<GeometryTransformData>();

			var origin = new Vector3(vistaData["PosX"].AsFloat, vistaData["PosY"].AsFloat, vistaData["PosZ"].AsFloat) * modelScaleBase;
			var height = vistaData["Height"].AsFloat;
			var rotation = Quaternion.Euler(new Vector3(0, vistaData["Rotation"].AsFloat, 0));

			var cameraPosition = origin + Vector3.up * height;
			var cameraDirection = rotation * Vector3.forward;

			var newPosition = cameraPosition + cameraDirection * Mathf.Max(1, height * 2);

			position.RootTransform.Position = newPosition;
			position.ContentTransform.Position = cameraPosition - newPosition;
			position.ContentTransform.Rotation = rotation;
		}

		private static Id<PlaceableDataId> AddVistaDataEntry(DataAssetOrderedDictionary<PlaceableDataId, VistaPlaceableData> data)
		{
			var id = data.Add();
			data.GetId(id).Info = Id<InfoId>.Empty;
			return id;
		}

		private static void AddDefaultVista(ProjectDatabase data, Id<PlacementLayerId> placementLayerId)
		{
			// Create Position
			var positionId = data.VistaPositions.MeshPositions.AddToList();
			var newPosition = data.VistaPositions.MeshPositions[positionId];
			newPosition.PlacementLayerId = placementLayerId;
			DBug.Log($"Set PlacementLayer: {placementLayerId}", $"{typeof(ModelDatabaseConverter)}.Vista::AddDefaultVista", VerbosityLevel.Diagnostic);

			newPosition.RootTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
			newPosition.ContentTransform = ScriptableObject.CreateInstance<GeometryTransformData>();
			newPosition.RootTransform.Position = new(0, 20f, 0);
			newPosition.ContentTransform.Position = new(-1.75f * 100, 1.2f * 100, 0);
													
			newPosition.DataId = AddVistaDataEntry(data.VistaPlaceableData);
		}

		#endregion

		#region placementLayer

		// Need this after all relevant IDs have been assigned so we can get them safely
		private static void LoadPlacementLayers(ProjectDatabase data, JSONNode modelDatabase)
		{
			for (int modelIndex = 0; modelIndex < modelDatabase["Models"].Count; modelIndex++)
			{
				// add model placement layer
				Id<PlacementLayerId> newId;
				newId = GetModelLayerId<PlacementLayerId>(modelIndex);
				data.PlacementLayers.Add(newId);
				var newData = data.PlacementLayers.GetId(newId);
				newData.PlacementLayerName = "Model" + newId.ToString();
				newData.SelectedDataslotIds.Add(PlacementTargetType.Model, new IdList<DataslotId>());
				newData.SelectedDataslotIds[PlacementTargetType.Model].Add(new Id<DataslotId>((long)newId));

				for (int layerIndex = 0; layerIndex < modelDatabase["Models"][modelIndex]["Layers"].Count; layerIndex++)
				{
					// add layer placement layer
					newId = GetModelLayerId<PlacementLayerId>(modelIndex, layerIndex);
					data.PlacementLayers.Add(newId);
					newData = data.PlacementLayers.GetId(newId);
					newData.PlacementLayerName = "Layer" + newId.ToString();
					newData.SelectedDataslotIds.Add(PlacementTargetType.Layer, new IdList<DataslotId>());
					newData.SelectedDataslotIds[PlacementTargetType.Layer].Add(new Id<DataslotId>((long)newId));
				}
			}
		}


		#endregion
		#region pano

		private static void LoadPanoDataslots(ProjectDatabase data, JSONNode modelDatabase)
		{
		}



		private static void LoadPanoConnections(ProjectDatabase data, JSONNode modelDatabase)
		{
		}

		#endregion


		#region image

		private static void LoadImageDataslots(ProjectDatabase data, JSONNode modelDatabase)
		{
		}


		private static void LoadImageConnections(ProjectDatabase data, JSONNode modelDatabase)
		{
		}

		#endregion


		#region Material



		private static void LoadMaterialAssignments(ProjectDatabase data, JSONNode modelDatabase)
		{
			if (JSONNode.IsNullOrEmpty(modelDatabase["Materials"]))
				return;

			for (int i = 0; i < modelDatabase["Materials"].Count; i++)
			{
				data.ProjectDataslot.MaterialAssignments.Add(modelDatabase["Materials"][i]["InputMatName"], modelDatabase["Materials"][i]["AssignedMatID"]);
			}
		}

		#endregion


		#endregion

		public static ProjectDatabase LoadFromModelDatabase(string pathLocalRoot, ProjectInstanceMetadata project)
		{
			DBug.Log($"", "Quamelor.ArchDALMERA.Data.ModelDatabaseConverter", VerbosityLevel.Diagnostic);
			var projectData = ScriptableObject.CreateInstance<ProjectDatabase>();
			projectData.SetUp(project);

			string path = pathLocalRoot + ProjectPath.GetProject(project);
			string filePath = path + ProjectPath.GetModelDatabase();
			string saveFilePath = path + ProjectPath.GetProjectDatabase();

			if (!File.Exists(filePath))
			{
				DBug.Log("ModelDatabase doesn't exist: " + filePath, "Quamelor.ArchDALMERA.Data.ModelDatabaseConverter", VerbosityLevel.Default);
				return projectData;
			}

			JSONNode jsonNode = JSONNode.Empty();
			try
			{
				jsonNode = JSONNode.LoadFromFile(filePath);
			}
			catch
			{
				DBug.Log($"Failed to parse file: {filePath}", "Quamelor.ArchDALMERA.Data.ModelDatabaseConverter", VerbosityLevel.Minimum);
			}

			LoadProjectDataslot(projectData, jsonNode);

			LoadModelDataslots(projectData, jsonNode);
			LoadModelConnections(projectData, jsonNode);

			LoadLayerDataslots(projectData, jsonNode);
			LoadLayerConnections(projectData, jsonNode);
			LoadLayerGroups(projectData, jsonNode);

			LoadPanoDataslots(projectData, jsonNode);
			LoadPanoConnections(projectData, jsonNode);

			LoadImageDataslots(projectData, jsonNode);
			LoadImageConnections(projectData, jsonNode);

			LoadMaterialAssignments(projectData, jsonNode);

			LoadPlacementLayers(projectData, jsonNode);

			LoadFeaturePositions(projectData, jsonNode);

			LoadCutoutSections(projectData, jsonNode);
			LoadVistas(projectData, jsonNode);



			DBug.Log("Success: " + (projectData != null), "Quamelor.ArchDALMERA.Data.ModelDatabaseConverter", VerbosityLevel.High);
#if UNITY_EDITOR
			DBug.LogToFile(projectData.ToJSON(), $"ModelDatabaseConverter--LoadFromModelDatabase--{project.GetId()}");
#endif

			return projectData;
		}

		internal static Id<T> GetModelLayerId<T>(int modelIndex, int layerIndex = -1) where T : IIdType
			=> new(MathHelper.UniqueIdFromPair(modelIndex, layerIndex == -1 ? 0 : layerIndex + 1));

	}

}
