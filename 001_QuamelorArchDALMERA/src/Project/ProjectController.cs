/*
 * Builds and drives the project layer of the controller. It adds every project component to the
 * management object, registers them with the base controller, and exposes the project database
 * through the Database component. SetUpProject runs the base DefaultSetUp and only then switches
 * the project state machine to ProjectIsSetUp. The component fields are null until
 * OnSpawnComponents has run, and AddComponentLinks and GetProjectDatabase rely on them being set.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Quamelor.ArchDALMERA.Resource;

using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA;
using Quamelor.ArchDALMERA.Project.Data;

namespace Quamelor.ArchDALMERA.Project
{
	public class ProjectController : BaseController
	{
		[Header("Connections")]
		public Database Data;
		public Connections Connections;
		public Bundle Bundle;
		public ImageTourGenerator ImageTourGenerator;
		public ImageTourNavigation ImageTourNavigation;
		public VistaNavigation VistaNavigation;
		public GeoTransformer GeoTransformer;
		public ProjectTransformer ProjectTransformer;
		public PreviewGeometry PreviewGeometry;
		public ProjectPainter ProjectPainter;
		public ModelToggler ModelToggler;
		public LayerAdministration LayerAdministration;
		public LayerToggler LayerToggler;
		public PlacementLayerToggler PlacementLayerToggler;

		/// <summary>
		/// Spawner components, spawned and registered alongside the rest in the methods below.
		/// </summary>
		public FeatureSpawner_OnMesh FeatureSpawner_OnMesh;
		public ImageLocationSpawner_OnMesh ImageLocationSpawner_OnMesh;
		public ImageLocationSpawner_OnImage ImageLocationSpawner_OnImage;
		public ImageLocationSpawner_OnList ImageLocationSpawner_OnList;
		public CutoutSpawner_OnMesh CutoutSpawner_OnMesh;
		public VistaSpawner_OnMesh VistaSpawner_OnMesh;

		protected override string ControlLayer
		{
			get
			{
				// Name of the control layer this controller reports to its base class.
				return "Project";
			}
		}

		/// <summary>
		/// Yields on DefaultSetUp first, so the ProjectIsSetUp state is set only after that
		/// coroutine has finished.
		/// </summary>
		public IEnumerator SetUpProject(ProjectInstance projectInstance, Transform scene)
		{
			yield return StartCoroutine(DefaultSetUp(projectInstance, scene));

			// Setup now!
			yield return StartCoroutine(ProjectInstance.ComponentStateMachine.SetState(ProjectStates.ProjectIsSetUp, true));
		}

		/// <summary>
		/// Public entry point to the base class's SaveData.
		/// </summary>
		public void Save()
		{
			SaveData();
		}

		/// <summary>
		/// Each component is added to the same management object and stored in its field. A
		/// component added here must also be added in AddComponentLinks, or it will not be
		/// registered.
		/// </summary>
		protected override void OnSpawnComponents(GameObject managementObject)
		{
			Data = managementObject.AddComponent<Database>();
			Connections = managementObject.AddComponent<Connections>();
			Bundle = managementObject.AddComponent<Bundle>();
			ImageTourGenerator = managementObject.AddComponent<ImageTourGenerator>();
			ImageTourNavigation = managementObject.AddComponent<ImageTourNavigation>();
			VistaNavigation = managementObject.AddComponent<VistaNavigation>();
			GeoTransformer = managementObject.AddComponent<GeoTransformer>();
			ProjectTransformer = managementObject.AddComponent<ProjectTransformer>();
			PreviewGeometry = managementObject.AddComponent<PreviewGeometry>();
			ProjectPainter = managementObject.AddComponent<ProjectPainter>();
			ModelToggler = managementObject.AddComponent<ModelToggler>();
			LayerAdministration = managementObject.AddComponent<LayerAdministration>();
			LayerToggler = managementObject.AddComponent<LayerToggler>();
			PlacementLayerToggler = managementObject.AddComponent<PlacementLayerToggler>();
			FeatureSpawner_OnMesh = managementObject.AddComponent<FeatureSpawner_OnMesh>();
			ImageLocationSpawner_OnMesh = managementObject.AddComponent<ImageLocationSpawner_OnMesh>();
			ImageLocationSpawner_OnImage = managementObject.AddComponent<ImageLocationSpawner_OnImage>();
			ImageLocationSpawner_OnList = managementObject.AddComponent<ImageLocationSpawner_OnList>();
			CutoutSpawner_OnMesh = managementObject.AddComponent<CutoutSpawner_OnMesh>();
			VistaSpawner_OnMesh = managementObject.AddComponent<VistaSpawner_OnMesh>();
		}

		/// <summary>
		/// Registers the components in the order they are spawned. A component left out here never
		/// reaches the base controller's list.
		/// </summary>
		protected override void AddComponentLinks(ref List<BaseComponent> components)
		{
			components.Add(Data);
			components.Add(Connections);
			components.Add(Bundle);
			components.Add(ImageTourGenerator);
			components.Add(ImageTourNavigation);
			components.Add(VistaNavigation);
			components.Add(GeoTransformer);
			components.Add(ProjectTransformer);
			components.Add(PreviewGeometry);
			components.Add(ProjectPainter);
			components.Add(ModelToggler);
			components.Add(LayerAdministration);
			components.Add(LayerToggler);
			components.Add(PlacementLayerToggler);
			components.Add(FeatureSpawner_OnMesh);
			components.Add(ImageLocationSpawner_OnMesh);
			components.Add(ImageLocationSpawner_OnImage);
			components.Add(ImageLocationSpawner_OnList);
			components.Add(CutoutSpawner_OnMesh);
			components.Add(VistaSpawner_OnMesh);
		}

		/// <summary>
		/// No project-specific teardown; the coroutine ends at once.
		/// </summary>
		protected override IEnumerator OnRemove()
		{
			yield break;
		}

		/// <summary>
		/// Throws if Data is still null, that is, if OnSpawnComponents has not run yet.
		/// </summary>
		public override ProjectDatabase GetProjectDatabase()
		{
			return Data.GetData();
		}
	}
}
