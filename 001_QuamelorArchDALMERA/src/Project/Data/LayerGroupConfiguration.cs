/*
 * Builds the layer list of one group for one model. Each layer connection in the database that
 * belongs to the given group and parent model becomes a LayerConfiguration whose Enabled flag
 * starts from the connection's StartsEnabled setting.
 */
using Quamelor.BaseDALMERA.Data;

namespace Quamelor.ArchDALMERA.Project.Data
{

    [System.Serializable]
    public class LayerGroupConfiguration
    {
        public Id<LayerGroupId> LayerGroupId = Id<LayerGroupId>.Empty;
        public System.Collections.Generic.List<LayerConfiguration> Layers = new System.Collections.Generic.List<LayerConfiguration>();
        public LayerGroupConfiguration(ProjectDatabase database, Id<LayerGroupId> layerGroupId, Id<ConnectionId> modelConnectionId) 
        {
			LayerGroupId = layerGroupId;
		
			foreach (var kvp in database.LayerConnections)
			{
				//only add layers with this group id and then only those where the model connection matches
				if (kvp.Value.GroupId != LayerGroupId || kvp.Value.ParentModel != modelConnectionId)
				{
					continue;
				}
				// Layers keep the database's enumeration order.
				Layers.Add(new LayerConfiguration(database, kvp.Key));
			}
        }
    }

    [System.Serializable]
    public class LayerConfiguration
    {
        public Id<ConnectionId> LayerConnectionId = Id<ConnectionId>.Empty;
        public bool Enabled = false;
        public LayerConfiguration(ProjectDatabase database, Id<ConnectionId> layerConnectionId)
        {
            LayerConnectionId = layerConnectionId;
            Enabled = database.LayerConnections.GetId(LayerConnectionId).StartsEnabled;
        }
    }
}
