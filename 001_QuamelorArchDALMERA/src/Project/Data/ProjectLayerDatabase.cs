/*
 * Builds an in-memory tree of layer enabled states from a ProjectDatabase, with one model entry
 * per model connection, one group entry per layer group inside each model, and the layers inside
 * each group. The constructor and ReloadDatabase rebuild the tree from the database.
 * EnDisableLayer and GetLayerEnabled find a layer connection by searching the tree, then change or
 * read its Enabled flag. Group entries share positions with LayerGroups, so a group index found in
 * one model also addresses that group in every other model and in the database.
 */
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Development;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class ProjectLayerConfiguration
	{
		private ProjectDatabase	Database		= null;

		/// <summary>
		/// This maps layer `groups` to `layer connections aka. references`
		/// `m,g,l` -> `3,1,1`
		/// m = model
		/// g = group aka. beacon
		/// l = layer group
		/// I have to pass this in and out as a list, so the members have to be defined here or as a subclass.
		/// </summary>
		public List<ModelLayerConfiguration>	Models			= new List<ModelLayerConfiguration>();

		public ProjectLayerConfiguration(ProjectDatabase database)
		{
			Database	= database;
			Refresh();
		}

		private void Refresh()
		{
			// Clearing first discards all earlier Enabled changes before the tree is rebuilt from
			// the database.
			Models.Clear();
			foreach(var model in Database.ModelConnections)
			{
				Models.Add(new ModelLayerConfiguration(Database,model.Key));
			}
		}

		/// <summary>
		/// Searches model, then group, then layer, and returns the first layer whose connection id
		/// matches; with no match the indexes stay -1 and the configuration stays null.
		/// </summary>
		private void FindLayerConfiguration(Id<ConnectionId> layerConnectionId,out int modelConnectionIndex, out int groupConnectionIndex, out int layerIndexRelative,out LayerConfiguration layerConfiguration)
		{
			modelConnectionIndex = -1;
			groupConnectionIndex = -1;
			layerIndexRelative   = -1;
			layerConfiguration	 = null;
			for(int modelNumber=0; modelNumber<Models.Count;modelNumber++)
				for(int groupNumber=0; groupNumber<Models[modelNumber].Groups.Count; groupNumber++)
					for(int layerNumber=0; layerNumber<Models[modelNumber].Groups[groupNumber].Layers.Count; layerNumber++)
					{
						DBug.Log("Checking LayerIndexRelative " + layerNumber + " for LayerConnectionId " + layerConnectionId,VerbosityLevel.Developer);
						var tmpLayerConfig = Models[modelNumber].Groups[groupNumber].Layers[layerNumber];
						if(tmpLayerConfig.LayerConnectionId == layerConnectionId)
						{
							modelConnectionIndex	= modelNumber;
							groupConnectionIndex	= groupNumber;
							layerIndexRelative		= layerNumber;
							layerConfiguration		= tmpLayerConfig;
							return;
						}
						DBug.Log("No Match: " + tmpLayerConfig.LayerConnectionId + " == " + layerConnectionId,VerbosityLevel.Developer);
					}
		}

		public void ReloadDatabase()
		{
			Refresh();
		}

		public void EnDisableLayer(Id<ConnectionId> layerConnectionId,bool isEnabled)
		{
			int modelConnectionIndex,groupConnectionIndex,layerIndexRelative;
			LayerConfiguration layerConfig;
			FindLayerConfiguration(layerConnectionId,out modelConnectionIndex,out groupConnectionIndex,out layerIndexRelative,out layerConfig);
			if(layerConfig == null)
			{
				DBug.LogError("Couldn't find Configuration: Layer is not used in any Model");
				return;
			}

			// The group index from the search is used directly as a position in LayerGroups.
			bool	isLinked	= Database.LayerGroups.GetIndex(groupConnectionIndex).IsLinked;
			// With node transition on, the change reaches the same group and relative layer in
			// every model; otherwise it reaches only the model where the search matched.
			bool	hasTransit	= Database.LayerConnections.GetId(layerConnectionId).NodeTransitionEnabled;
			// Iterate over model list
			for(int modelNumber=0; modelNumber<Models.Count;modelNumber++)
				// Should we iterate over all models?
				if(hasTransit || modelNumber == modelConnectionIndex)
					// For each model, iterate over layers.
					for(int layerNumber=0; layerNumber<Models[modelNumber].Groups[groupConnectionIndex].Layers.Count; layerNumber++)
					{
						// Is this connection part of the activated Layer?
						if(layerIndexRelative == layerNumber)
						{
							// Example: in a linked group with layers 0, 1 and 2, enabling layer 1
							// enables it and disables 0 and 2 in each affected model; disabling
							// layer 1 leaves 0 and 2 as they were.
							Models[modelNumber].Groups[groupConnectionIndex].Layers[layerNumber].Enabled = isEnabled;
						}
						else
						{
							if(isEnabled & isLinked)
								{Models[modelNumber].Groups[groupConnectionIndex].Layers[layerNumber].Enabled = false;}
						}
					}
		}

		public void SaveToDatabase()
		{
		}
		public bool GetLayerEnabled(Id<ConnectionId> layerId)
		{
			DBug.Log("LayerId: " + layerId,VerbosityLevel.Developer);
			int modelConnectionIndex,groupConnectionIndex,layerIndexRelative;
			LayerConfiguration layerConfig;
			FindLayerConfiguration(layerId,out modelConnectionIndex,out groupConnectionIndex,out layerIndexRelative,out layerConfig);
			// When no layer matches, this logs and returns false; otherwise it returns the flag of
			// the first match.
			if(layerConfig == null)
			{
				DBug.LogError("Couldn't find Configuration: Layer is not used in any Model");
				return false;
			}
			bool configEnabled = layerConfig.Enabled;
			DBug.Log("Done",VerbosityLevel.Developer);
			return configEnabled;
		}
	}

	/// <summary>
	/// Holds one group entry per LayerGroups entry, in that order, for a single model connection.
	/// </summary>
	public class ModelLayerConfiguration
	{
		/// <summary>
		/// These correspond to `ProjectDatabase.ModelConnections`.
		/// </summary>
		public Id<ConnectionId> ModelConnectionId = Id<ConnectionId>.Empty;
		public List<LayerGroupConfiguration>	Groups			= new List<LayerGroupConfiguration>();

		public ModelLayerConfiguration(ProjectDatabase database,Id<ConnectionId> modelConnectionId)
		{
			ModelConnectionId		= modelConnectionId;
			foreach(var group in database.LayerGroups)
			{
				Groups.Add(new LayerGroupConfiguration(database,group.Key,ModelConnectionId));
			}
		}
	}
}
