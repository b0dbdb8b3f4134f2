/*
 * Imports image files from a project's local cache into the project database. The public entry
 * point first removes the geometry and placement layers that earlier image entries point to and
 * replaces the image containers. It then scans the normal-image and panorama directories in turn,
 * grouping file names by a two-digit model number and a two-digit image number. For every model it
 * creates a placement layer, and for each file an image geometry, a placeable data entry pointing
 * at that geometry, and a position tying the data to the layer.
 */
using System;
using System.Collections.Generic;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Quamelor.ArchStructureDALMERA;
using Quamelor.ArchDALMERA.Placeable;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class NamedImageImporter
	{
		/// <summary>
		/// Scans one directory and adds its images; an empty result, which includes a directory
		/// that doesn't exist, only logs and returns.
		/// </summary>
		protected static void LoadImagesIntoDatabase(ProjectDatabase database, string pathDirectory,ImageType imageType)
		{
			Dictionary<int,List<string>>	filesByModel	= GetFilesByModel(pathDirectory,imageType);
			if(filesByModel.Count == 0 )	{ DBug.Log("No images in directory"); return; }
			AddPlaceablesFromFiles(imageType,filesByModel,database);
			DBug.NOT_YET_IMPLEMENTED();
		}

		// First, we accumulate all the files, so that we can check if we're missing images.
		protected static Dictionary<int,List<string>> GetFilesByModel(string pathDirectory,ImageType imageType)
		{
			var filesByModel = new Dictionary<int,List<string>>();
			if(!System.IO.Directory.Exists(pathDirectory))	{ return filesByModel; }
			foreach(var filePath in System.IO.Directory.GetFiles(pathDirectory))
			{
				AddFileToFilesByModel(filePath,imageType,ref filesByModel);
			}
			return filesByModel;
		}

		/// <summary>
		/// Accepts only names made of the image prefix plus exactly four characters, two for the
		/// model number and two for the image number. With a five-character prefix, a
		/// nine-character name ending in 0312 gives model 3, image 12; a pair that doesn't parse
		/// counts as 0.
		/// </summary>
		protected static void AddFileToFilesByModel(string filePath,ImageType imageType,ref Dictionary<int,List<string>> filesByModel)
		{
			string	fileName	= System.IO.Path.GetFileNameWithoutExtension(filePath);
			string	extension	= System.IO.Path.GetExtension(filePath);
			string	fileElement = ProjectPath.GetImagePathComponent(imageType);
			if(fileName.Length != fileElement.Length + 4)	{ /* too short or too long to be an image*/ return;	}
			if(fileName.Substring(0,fileElement.Length) != fileElement) { /* not an image */return; }
			int modelIndex,imageIndex;
			int.TryParse(fileName.Substring(fileElement.Length,2),out modelIndex);
			int.TryParse(fileName.Substring(fileElement.Length+2,2),out imageIndex);
			if(!filesByModel.ContainsKey(modelIndex)){ filesByModel.Add(modelIndex,new List<string>()); }
			// Pads the model's list with empty strings up to the image number so the path lands at
			// that index; from a count of 1, image 3 adds three entries. Gaps stay empty, and a
			// repeated number overwrites the earlier path.
			if(filesByModel[modelIndex].Count <= imageIndex)	{
																for(int i=filesByModel[modelIndex].Count; i <= imageIndex; i++)
																	{ filesByModel[modelIndex].Add(""); }}
			filesByModel[modelIndex][imageIndex] = filePath;
		}

		protected static void AddPlaceablesFromFiles(ImageType imageType,Dictionary<int,List<string>> filesByModel,ProjectDatabase database)
		{
			foreach(KeyValuePair<int,List<string>> modelImages in filesByModel)
			{
				// One placement layer per model number, made before its images so every position
				// can point at it.
				var placementLayerId = AddPlacementLayer(modelImages.Key,database);
				for(int imageIndex =0; imageIndex < modelImages.Value.Count; imageIndex++)
				{
					if(String.IsNullOrEmpty(modelImages.Value[imageIndex])) {continue;}

					// The order is required: the data entry needs the geometry id and the position
					// needs the data id.
					var geometryId		= AddGeometryOfFile(modelImages.Value[imageIndex],imageType,database);
					var placeableDataId	= AddPlaceableDataOfFile(geometryId,modelImages.Key,database);
					AddPlaceableLocationOfFile(modelImages.Value[imageIndex],modelImages.Key,database,placeableDataId,placementLayerId);
				}
			}
		}

		protected static Id<GeometryId> AddGeometryOfFile(string fileName,ImageType imageType,ProjectDatabase database)
		{
			var geometryId							= database.ImageGeometry.Add();
			ImageGeometry geometry					= database.ImageGeometry.GetId(geometryId);
			geometry.SetFileName(fileName);
			switch(imageType)
			{
				// Panoramas get a 360 field of view and aspect ratio 1; every other type gets 0
				// for both.
				case ImageType.Panorama		: geometry.FoV = 360; geometry.AspectRatio = 1; break;
				default						: geometry.FoV = 0; geometry.AspectRatio = 0; break;
			}
			return geometryId;
		}

		// It is merely a convention that the IDs will be the same as the model index and that they will only contain a datalot for their own model.
		protected static Id<PlacementLayerId> AddPlacementLayer(int deprectatedModelIndex,ProjectDatabase database)
		{
			var modelDataslotId					= ModelDatabaseConverter.GetModelLayerId<DataslotId>(deprectatedModelIndex,-1);
			var placementLayerId							= database.PlacementLayers.Add();
			PlacementLayer placementLayer					= database.PlacementLayers.GetId(placementLayerId);
			// For model 3 the layer is named Model03.
			placementLayer.PlacementLayerName				= "Model" + deprectatedModelIndex.ToString("00");
			// The layer selects the model's dataslot under the Model target only when the database
			// holds one; otherwise its selection stays empty.
			if(database.ModelDataslots.ContainsKey(modelDataslotId))
			{
				var modelDataslotIds							= new IdList<DataslotId>();
				modelDataslotIds.Add(database.ModelDataslots.GetId(modelDataslotId).Id);
				placementLayer.SelectedDataslotIds.Add(PlacementTargetType.Model,modelDataslotIds);
			}

			return placementLayerId;
		}

		protected static Id<PlaceableDataId> AddPlaceableDataOfFile(Id<GeometryId> geometryId,int modelIndex,ProjectDatabase database)
		{
			var placeableDataId						= database.ImagePlaceableData.Add();
			var data								= database.ImagePlaceableData.GetId(placeableDataId);
			// The entry's own Id is set to the key returned by Add.
			data.Id									= placeableDataId;
			data.GeometryId							= geometryId;
			return placeableDataId;
		}

		protected static void AddPlaceableLocationOfFile(string fileName,int modelIndex,ProjectDatabase database,Id<PlaceableDataId> dataId,Id<PlacementLayerId> layerId)
		{
			Id<PlaceablePositionId>		placeablePositionId	= database.ImagePositions.ListPositions.Add();
			ListPlaceablePosition		position			= database.ImagePositions.ListPositions.GetId(placeablePositionId);
			position.DataId									= dataId;
			position.PlacementLayerId						= layerId;
		}

	/// <summary>
	/// Replaces the image placeable data and image positions with fresh empty containers before
	/// importing, so earlier image entries are dropped, with the geometry and placement layers
	/// that an earlier import made for them.
	/// </summary>
	public static void LoadImagesIntoDatabase(ProjectInstance projectInstance)
	{
		DBug.Log("");
		var   pathLocalRoot			= projectInstance.GetPathLocalRoot();
		ProjectInstanceMetadata		data		= projectInstance.GetProjectData();
		ProjectDatabase				database	= projectInstance.GetProjectController().GetProjectDatabase();
		// These removals run before the containers are replaced, because the old entries are the
		// only link to that geometry and those layers.
		foreach(var imageData in database.ImagePlaceableData.Values)			{ database.ImageGeometry.Remove(imageData.GeometryId); }
		foreach(var position in database.ImagePositions.ListPositions.Values)	{ database.PlacementLayers.Remove(position.PlacementLayerId); }
		database.ImagePlaceableData				= new DataAssetOrderedDictionary<PlaceableDataId,ImagePlaceableData>();
		database.ImagePositions					= ScriptableObject.CreateInstance<PlaceablePositionCollection>();

		// The cache folder is keyed by the project id text and the metadata version.
		string relativePathImagesLocalCache			= data.Id.ToString();
		string absolutePathImagesInfosLocalCache	=	PathsLocal.GetCACHE() + ProjectPath.GetImageDirectory(ImageType.Normal,relativePathImagesLocalCache,data.Version);
		string absolutePathImagesPanosLocalCache	=	PathsLocal.GetCACHE() + ProjectPath.GetImageDirectory(ImageType.Panorama,relativePathImagesLocalCache,data.Version);
		// Each call makes its own placement layers, so a model with both normal images and
		// panoramas ends up with two layers.
		LoadImagesIntoDatabase(database,absolutePathImagesInfosLocalCache,ImageType.Normal);
		LoadImagesIntoDatabase(database,absolutePathImagesPanosLocalCache,ImageType.Panorama);
	}
	}
}
