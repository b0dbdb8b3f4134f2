/*
 * Builds an image tour from the enabled locations of three spawners: on mesh, on image and on
 * list. Each spawner's location-change event schedules a rebuild 0.2 s later, and every new change
 * restarts that delay, so a burst of changes leads to a single rebuild. A rebuild makes one
 * ImageLocationData per placeable data id and attaches each on-image position as a link to its
 * parent location. It then orders the locations by ascending id, stores the tour and raises
 * OnTourGenerated. When data is applied, images are first imported into the database, and the tour
 * is built afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;

using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data.Geometry;
using Quamelor.BaseDALMERA.Data.Info;
using Quamelor.BaseDALMERA.ImageTour; 

using Quamelor.ArchDALMERA.Project.Data;
using Quamelor.ArchDALMERA.Placeable;


using Quamelor.ArchStructureDALMERA;

namespace Quamelor.ArchDALMERA.Project
{
  public class ImageTourGenerator : ProjectComponent
  {
    #region data

    /// <summary>
    /// Stays null until the first rebuild and again after OnClear, so GetTour can return null.
    /// </summary>
    protected ImageTourData GeneratedTour = null;
    /// <summary>
    /// Debounce delay in seconds, passed to Invoke.
    /// </summary>
    const float RefreshDelay = 0.2f;
    #endregion

    #region Event Handlers
    /// <summary>
    /// Raised with the new tour after every rebuild; ImageTourNavigation subscribes to it.
    /// </summary>
    public SetImageTourData_Signature OnTourGenerated;

    #endregion


    protected override ProjectStates[] PossibleRequirements
    {
      get
      {
        return new ProjectStates[]{
          ProjectStates.FullDataMayBeLoaded  , ProjectStates.ModulesSetUp
        }
         ;
      }
    }

    #region Get/Set Methods

    public ImageTourData GetTour()
    {
      return GeneratedTour;
    }

    #endregion

    #region Tour generator

    private void RefreshGeneratedTour()
    {
      DBug.Log(
        "",
        "Quamelor.ArchDALMERA.Project.ImageTourGenerator::RefreshGeneratedTour",
        VerbosityLevel.DEBUG
      );

      ProjectDatabase db = ProjectController.GetProjectDatabase();

      // Each rebuild creates a new tour object and replaces the previous one rather than updating
      // it.
      GeneratedTour = ImageTourData.CreateInstance(db.Infos.GetId);

      {
        // Keyed by placeable data id, so an id reported by several spawners gets only one
        // location. The mesh pass runs first, so a shared id keeps the mesh pose. The image and
        // list passes only fill ids that are still missing.
        IdDictionary<PlaceableDataId, ImageLocationData> locations = new IdDictionary<PlaceableDataId, ImageLocationData>();

        GatherLocations_OnMesh(ref locations);
        GatherLocations_OnImage(ref locations);
        GatherLocations_OnList(ref locations);

        // Runs only after all three gathers, because each link is added to its parent location
        // looked up in this dictionary.
        AddLinks(locations);

        DataAssetOrderedDictionary<ImageLocationId, ImageLocationData> orderedLocations = OrderLocations(locations);

        GeneratedTour.Locations = orderedLocations;
      }

      DBug.LogToFile(GeneratedTour.ToJSON(), "ImageTourGenerator--RefreshGeneratedTour");

      // With no subscribers, the null-conditional call skips the event.
      OnTourGenerated?.Invoke(GeneratedTour);
    }


    #region Refresh-cycle Management

    protected void OnLocationsChanged()
    {
      DBug.Log("", "Quamelor.ArchDALMERA.Project.ImageTourGenerator::OnLocationsChanged", VerbosityLevel.DEBUG);

      // Wait with reloading for Filechanges
      CancelInvoke("OnApplyLocationChange");
      // Cancelling the pending call before scheduling a new one makes this a debounce. For
      // example, changes at 0.0 s and 0.1 s give one rebuild at 0.3 s. Invoke finds the method by
      // its string name, so renaming OnApplyLocationChange stops the rebuild without a compile
      // error.
      Invoke("OnApplyLocationChange", ImageTourGenerator.RefreshDelay);
    }

    protected void OnApplyLocationChange()
    {
      DBug.Log("", "Quamelor.ArchDALMERA.Project.ImageTourGenerator::OnApplyLocationChange", VerbosityLevel.DEBUG);

      RefreshGeneratedTour();
    }

    #endregion
    #endregion

    #region Image Loading

    /// <summary>
    /// Does all its work before its first yield and then ends. OnApplyData yields on it, so the
    /// import finishes before the tour is built.
    /// </summary>
    protected IEnumerator Load()
    {
      NamedImageImporter.LoadImagesIntoDatabase(
        ProjectController.ProjectInstance
      );
      // Refreshes the layer toggler from the database only after the images have been imported.
      ProjectController.PlacementLayerToggler.RefreshFromDatabase();

      yield break;
    }

    #endregion

    #region ImageTour Creation

    /// <summary>
    /// The only gather that sets a location's Position and Rotation, taken from each mesh
    /// position's root transform.
    /// </summary>
    protected void GatherLocations_OnMesh(ref IdDictionary<PlaceableDataId, ImageLocationData> locations)
    {
      ProjectDatabase projectDatabase = ProjectController.GetProjectDatabase();

      List<MeshPlaceablePosition> onMesh = ProjectController.ImageLocationSpawner_OnMesh.GetEnabledLocations();

      for (int i = 0; i < onMesh.Count; i++)
      {
        Id<PlaceableDataId> dataId = onMesh[i].DataId;
        // Skips ids already gathered, so the first location created for an id is kept.
        if (!locations.ContainsKey(dataId)) // IdDictionarys ARE ok with ids
        {
          ImageLocationData location = ImageLocationData.CreateInstance(projectDatabase.Infos.GetId, projectDatabase.ImageGeometry.GetId);
          locations.Add(dataId, location);

          ApplyGeometry(projectDatabase, onMesh[i], location); // No need to save geometry
          location.Position = onMesh[i].RootTransform.Position;
          location.Rotation = onMesh[i].RootTransform.Rotation;
        }
      }
    }

    protected void GatherLocations_OnImage(ref IdDictionary<PlaceableDataId, ImageLocationData> locations)
    {
      ProjectDatabase projectDatabase = ProjectController.GetProjectDatabase();

      List<ImagePlaceablePosition> onImage = ProjectController.ImageLocationSpawner_OnImage.GetEnabledLocations();

      for (int i = 0; i < onImage.Count; i++)
      {
        // On-image locations get only their geometry here; their placement inside the parent image
        // is carried by the link built in AddLinks.
        Id<PlaceableDataId> dataId = onImage[i].DataId;
        if (!locations.ContainsKey(dataId)) // IdDictionarys ARE ok with ids
        {
          ImageLocationData location = ImageLocationData.CreateInstance(projectDatabase.Infos.GetId, projectDatabase.ImageGeometry.GetId);
          locations.Add(dataId, location);

          ApplyGeometry(projectDatabase, onImage[i], location); // No need to save geometry

        }
      } 
    }

    protected void GatherLocations_OnList(ref IdDictionary<PlaceableDataId, ImageLocationData> locations)
    {
      DBug.Log(
        "",
        "Quamelor.ArchDALMERA.Project.ImageTourGenerator::GatherLocations_OnList",
        VerbosityLevel.DEBUG
      );
      ProjectDatabase projectDatabase = ProjectController.GetProjectDatabase();

      List<ListPlaceablePosition> onList = ProjectController.ImageLocationSpawner_OnList.GetEnabledLocations();

      for (int i = 0; i < onList.Count; i++)
      {
        Id<PlaceableDataId> dataId = onList[i].DataId;
        if (!locations.ContainsKey(dataId)) // IdDictionarys ARE ok with ids
        {
          ImageLocationData location = ImageLocationData.CreateInstance(projectDatabase.Infos.GetId, projectDatabase.ImageGeometry.GetId);
          locations.Add(dataId, location);
          ApplyGeometry(projectDatabase, onList[i], location); // No need to save geometry


        }
      }
    }

    /// <summary>
    /// Looks up the image data by the position's data id and copies its geometry id into the
    /// location.
    /// </summary>
    protected void ApplyGeometry(ProjectDatabase database, BasePlaceablePosition position, ImageLocationData location)
    {
      ImagePlaceableData imageData = database.ImagePlaceableData.GetId(position.DataId);
      location.GeometryId = imageData.GeometryId;
    }

    /// <summary>
    /// Turns each placeable data id into an image location id with the same long value, for example
    /// data id 7 becomes location id 7, and inserts them in ascending key order.
    /// </summary>
    protected DataAssetOrderedDictionary<ImageLocationId, ImageLocationData> OrderLocations(IdDictionary<PlaceableDataId, ImageLocationData> locations)
    {
      DataAssetOrderedDictionary<ImageLocationId, ImageLocationData> orderedLocations = new DataAssetOrderedDictionary<ImageLocationId, ImageLocationData>();
        

      foreach (KeyValuePair<Id<PlaceableDataId>, ImageLocationData> pair in locations.OrderByAscendingKey())
      {
        orderedLocations.Add(new Id<ImageLocationId>((long)pair.Key), pair.Value);
      }

      return orderedLocations;
    }

    /// <summary>
    /// For each enabled on-image position, builds a link placed at that position's Position and
    /// Rotation. The link is categorised by the image geometry's location type and labelled with
    /// the geometry name. It is addressed to the image through a project link, then added to the
    /// parent location's Links.
    /// </summary>
    protected void AddLinks(IdDictionary<PlaceableDataId, ImageLocationData> locations)
    {
      ProjectDatabase projectDatabase = ProjectController.GetProjectDatabase();

      List<ImagePlaceablePosition> onImage = ProjectController.ImageLocationSpawner_OnImage.GetEnabledLocations();
      for (int i = 0; i < onImage.Count; i++)
      {
        ImageTourLinkData link = ScriptableObject.CreateInstance<ImageTourLinkData>();

        {
          Id<PlaceableDataId> parentLocation = onImage[i].ParentImageLocation;
          ImagePlaceableData parentImage = projectDatabase.ImagePlaceableData.GetId(parentLocation);
          // The parent location is taken from the gathered dictionary, so the parent's data id is
          // expected to be one of the gathered ids.
          ImageLocationData parentLocationData = locations.GetId(parentLocation);
          ImagePlaceableData currentImageData = projectDatabase.ImagePlaceableData.GetId(onImage[i].DataId);
          ImageGeometry currentImageGeometry = projectDatabase.ImageGeometry.GetId(currentImageData.GeometryId);



          link.Position = onImage[i].Position;
          link.Rotation = onImage[i].Rotation;
          link.Link = ScriptableObject.CreateInstance<LinkData>();
          link.Link.Category = ImageType_Helper.ToString(currentImageGeometry.GetLocationType());
          link.Link.Label = currentImageGeometry.GeometryName;

          {

            ProjectInstanceMetadata project = ProjectController.ProjectInstance.GetProjectData();

            // The address is made from the current project's id and version, the Image link type
            // and the image data id cast to long, and it is stored as a string.
            ProjectLink address = new ProjectLink(
              project.Id,
              project.Version,
              ProjectLinkType.Image,
              (long)currentImageData.Id
            );

            link.Link.Address = address.ToString();

          }

          parentLocationData.Links.Add(link);
        }
      }
    }
    #endregion


    #region Module implementation


    #region settup, build, remove, clear
    /// <summary>
    /// Subscribes the debounced rebuild to all three spawners. No tour is built here; the first
    /// build happens in OnApplyData or after a location change.
    /// </summary>
    protected override void OnSetUp(BaseController controller)
    {
      base.OnSetUp(controller);
     {
        ImageLocationSpawner_OnMesh spawner = ProjectController.ImageLocationSpawner_OnMesh;
        spawner.OnLocationsChanged_Delegate += OnLocationsChanged;
      }

      {
        ImageLocationSpawner_OnImage spawner = ProjectController.ImageLocationSpawner_OnImage;
        spawner.OnLocationsChanged_Delegate += OnLocationsChanged;
      }

      {
        ImageLocationSpawner_OnList spawner = ProjectController.ImageLocationSpawner_OnList;
        spawner.OnLocationsChanged_Delegate += OnLocationsChanged;
      }
    }

    protected override void OnBuild(BaseController controller)
    {
    }

    protected override void OnRemove()
    {
    }

    protected override void OnClear()
    {
      // The next rebuild creates a fresh tour.
      GeneratedTour = null;
    }
    #endregion

    #region data control
    protected override void OnGatherData()
    {
    }

    public override IEnumerator OnApplyData()
    {
      DBug.Log(
        "",
        "Quamelor.ArchDALMERA.Project.ImageTourGenerator::OnApplyData",
        VerbosityLevel.DEBUG
      );
      // Images must be in the database before the tour reads their geometry; they come into the
      // cache with the full data, so the import waits until that may be loaded.
      yield return new WaitUntil(() => ProjectController.ProjectInstance.ComponentStateMachine.CheckStatesAllowLoading(new ProjectStates[] { ProjectStates.FullDataMayBeLoaded }));
      // Images are loaded before the refresh, because ApplyGeometry and AddLinks read image data
      // from the database.
      yield return Load();
      RefreshGeneratedTour();
    }

    protected override void OnSaveData()
    {
    }
    #endregion


    #region Ui-interaction
    #endregion
    #endregion

  }
}
