/*
 * Pairs a connection id with the model controller that a project instance holds for it, and builds
 * an id-keyed dictionary of every model controller in a project. The constructor clears the
 * controller and then resolves it through Refresh, so a link can be resolved again later against
 * the same or another instance.
 */
using System.Collections.Generic;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;
namespace Quamelor.ArchDALMERA.Project
{

    [System.Serializable]
    public struct ConfigurationLink
    {
        [Header("Attributes")]
        public Id<ConnectionId> Id;
        public ModelController ModelController;

        // Set Up
        public ConfigurationLink(Id<ConnectionId> id, ProjectInstance projectInstance)
        {
            Id = id;
            // A struct constructor must assign every field before it can call an instance method
            // such as Refresh.
            ModelController = null;
            Refresh(projectInstance);
        }
        public void Refresh(ProjectInstance projectInstance)
        {
            ModelController = projectInstance.GetModelController(Id);
        }

        public static IdOrderedDictionary<ConnectionId, ModelController> GetAllModelStartConfigurations(ProjectInstance projectInstance)
        {
            IdOrderedDictionary<ConnectionId, ModelController> modelDictionary = new IdOrderedDictionary<ConnectionId, ModelController>();
            foreach (KeyValuePair<Id<ConnectionId>, ModelController> entry in projectInstance.GetModelControllers())
            {
                modelDictionary.Add(entry.Key, entry.Value);
            }
            if (modelDictionary.Count == 0)
            {
                // An empty project still yields one entry, the empty id mapped to null, so callers
                // never receive an empty dictionary.
                modelDictionary.Add(Id<ConnectionId>.Empty, null);
            }
            return modelDictionary;
        }
    }
}
