/*
 * Drives a ProjectInstance through its data access levels, finds and removes it through
 * ProjectSpawner, checks the tinted preview box and its hover colour in the running app, and
 * checks that model transforms follow the ConnectionsLocked state. SampleProject.Run is given what
 * each load or state call returns, and its result must be true. Geometry that spawns over time is
 * waited for with EngineLoop.RunUntil or RunFor.
 */
using System.Collections;
using System.Linq;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class ProjectLoadTests
	{
		[Fact]
		public void LoadsUpToEachAccessLevelThenIsRemoved()
		{
			using (new TestScene())
			{
				ProjectInstance instance = SampleProject.Spawn(SampleProject.Stage());

				// Connections fills the database's model connections but creates no model
				// controllers yet.
				Assert.True(SampleProject.Run(instance.Load(ProjectDataAccessLevel.Connections)));
				Assert.Equal(2, instance.GetProjectController().GetProjectDatabase().ModelConnections.Count);
				Assert.Equal(0, instance.GetModelControllers().Count);

				// Database creates the 2 model and 4 layer controllers without spawning the
				// preview.
				Assert.True(SampleProject.Run(instance.Load(ProjectDataAccessLevel.Database)));
				Assert.Equal(2, instance.GetModelControllers().Count);
				Assert.Equal(4, instance.GetLayerControllers().Count);
				Assert.False(instance.GetProjectController().PreviewGeometry.GetIsSpawned());

				Assert.True(SampleProject.Run(instance.Load(ProjectDataAccessLevel.Preview)));
				Assert.True(instance.GetProjectController().PreviewGeometry.GetIsSpawned());
				Assert.False(instance.GetModelControllers()[0].ModelGeometry.GetIsSpawned());

				// Full spawns the model geometry over frames, so it is awaited for up to 5 s. The
				// preview is despawned at this level.
				Assert.True(SampleProject.Run(instance.Load(ProjectDataAccessLevel.Full)));
				Assert.True(EngineLoop.RunUntil(() => instance.GetModelControllers()[0].ModelGeometry.GetIsSpawned(), 5f));
				Assert.False(instance.GetProjectController().PreviewGeometry.GetIsSpawned());

				// Back down to the preview level the preview is shown again.
				Assert.True(SampleProject.Run(instance.Load(ProjectDataAccessLevel.Preview)));
				Assert.True(instance.GetProjectController().PreviewGeometry.GetIsSpawned());

				// Finding by ID and version returns the same instance. After removal and one
				// frame, a lookup by ID alone finds nothing.
				Assert.Same(instance, ProjectSpawner.FindProject(SampleProject.Metadata().Id, SampleProject.Metadata().Version));
				Assert.True(SampleProject.Run(ProjectSpawner.RemoveProject(SampleProject.Metadata().Id, SampleProject.Metadata().Version)));
				EngineLoop.Update();
				Assert.Null(ProjectSpawner.FindProject(SampleProject.Metadata().Id));
				// Unity's overloaded == reports a destroyed object as null, although the C#
				// reference remains.
				Assert.True(instance == null);
			}
		}

		// C8: on the region map the project's preview is its tinted OBJ; tapped, it lights up as
		// hovered and opens the project's info.
		[Fact]
		public void ThePreviewModelIsTheTintedObjAndHoverLightsItUp()
		{
			using (AppScene app = new AppScene())
			{
				ProjectInstance instance = ProjectSpawner.FindProject(new Id<ProjectId>(1), ProjectVersionType.Live);
				PreviewGeometry preview = instance.GetProjectController().PreviewGeometry;

				// The preview is a box: 8 vertices and 36 indices (12 triangles), sized 10 × 6 ×
				// 4, tinted with RainbowLerp(0.3).
				MeshFilter box = preview.SpawnedObject.GetComponentInChildren<MeshFilter>();
				Assert.Equal(8, box.sharedMesh.vertexCount);
				Assert.Equal(36, box.sharedMesh.triangles.Length);
				Assert.Equal(new Vector3(10f, 6f, 4f), box.sharedMesh.bounds.size);
				Assert.Equal(ColorHelper.RainbowLerp(0.3f), box.GetComponent<Renderer>().sharedMaterial.GetColor("_Color"));

				// Closes the info panel opened from the list, so the Seeblick title seen
				// afterwards comes from tapping the preview.
				app.Console("click Projekte", "click Alle Projekte", "click Seeblick", "wait 0.5", "click InfoPanel/Content/Close");
				string shown = app.Console("tap Projects/1_Project_Live/Scene/Project/Geometry/PreviewModel/Preview", "wait 0.5", "tree");
				// While hovered, the tint changes to white.
				Assert.Equal(Color.white, box.GetComponent<Renderer>().sharedMaterial.GetColor("_Color"));
				Assert.Contains("Title  \"Seeblick\"", shown);
			}
		}

		[Fact]
		public void ModelsFollowEveryChangeOfTheProjectStates()
		{
			using (new TestScene())
			{
				ProjectInstance instance = SampleProject.Load(ProjectDataAccessLevel.Database);
				Transform world = instance.GetModelControllers()[1].Transformer.GetWorldTransform();
				// Model 1 starts with its world position 20 along x.
				Assert.Equal(20f, world.localPosition.x, 3);

				// Unlocking the connections moves model 1 to x = 0. Locking them again puts it
				// back at 20.
				Assert.True(SampleProject.Run(instance.ComponentStateMachine.SetState(ProjectStates.ConnectionsLocked, false)));
				EngineLoop.RunFor(0.1f);
				Assert.Equal(0f, world.localPosition.x, 3);

				Assert.True(SampleProject.Run(instance.ComponentStateMachine.SetState(ProjectStates.ConnectionsLocked, true)));
				EngineLoop.RunFor(0.1f);
				Assert.Equal(20f, world.localPosition.x, 3);
			}
		}
	}
}
