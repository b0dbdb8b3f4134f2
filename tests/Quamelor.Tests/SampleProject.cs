using System;
using System.Collections;
using System.IO;
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;

namespace Quamelor.Tests
{
	/// <summary>
	/// The sample project 1 (the files stubs/Server seeds) put into the cache as a download leaves
	/// it, and driven the way the app's pins do: ProjectSpawner.AddProject, then
	/// ProjectInstance.Load from a behaviour's coroutine.
	/// </summary>
	public static class SampleProject
	{
		public sealed class Runner : MonoBehaviour
		{
		}

		public static string SeedFolder
		{
			get
			{
				string dir = AppContext.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "Quamelor.slnx")))
				{
					dir = Path.GetDirectoryName(dir);
				}
				return Path.Combine(dir, "stubs", "Server", "Seed", "files", "Projects", "1", "AR", "Live");
			}
		}

		public static ProjectInstanceMetadata Metadata()
		{
			ProjectInstanceMetadata metadata = new ProjectInstanceMetadata();
			metadata.Id = new Id<ProjectId>(1);
			metadata.Version = ProjectVersionType.Live;
			metadata.Name = "Seeblick";
			metadata.GeoLocation = ScriptableObject.CreateInstance<GeoTransformData>();
			return metadata;
		}

		public static string ProjectFolder
		{
			get { return PathsLocal.GetCACHE() + ProjectPath.GetProject(Metadata()); }
		}

		/// <summary>Copies the seeded files, the model bundle among them, into the cache.</summary>
		public static ProjectInstanceMetadata Stage()
		{
			FileHelper.CopyDirectory(SeedFolder, ProjectFolder);
			return Metadata();
		}

		public static ProjectInstance Spawn(ProjectInstanceMetadata metadata)
		{
			ProjectInstanceLink link = new ProjectInstanceLink();
			ProjectSpawner.AddProject(metadata, PathsLocal.GetCACHE(), null, link.SetInstance);
			return link.Instance;
		}

		/// <summary>Runs a coroutine on a behaviour of the scene until it ends; false on time-out.</summary>
		public static bool Run(IEnumerator routine, float seconds = 10f)
		{
			Runner runner = UnityEngine.Object.FindObjectOfType<Runner>() ?? new GameObject("Runner").AddComponent<Runner>();
			bool done = false;
			runner.StartCoroutine(Wrap(routine, () => done = true));
			return EngineLoop.RunUntil(() => done, seconds);
		}

		static IEnumerator Wrap(IEnumerator routine, Action onDone)
		{
			yield return routine;
			onDone();
		}

		/// <summary>Stages, spawns and loads the sample project to the level; then runs frames until the entered model has its geometry.</summary>
		public static ProjectInstance Load(ProjectDataAccessLevel level = ProjectDataAccessLevel.Full)
		{
			ProjectInstance instance = Spawn(Stage());
			if (!Run(instance.Load(level)))
			{
				throw new TimeoutException("Project didn't load to " + level);
			}
			if (level == ProjectDataAccessLevel.Full)
			{
				EngineLoop.RunUntil(() => instance.GetModelControllers().Count > 0 && instance.GetModelControllers()[0].ModelGeometry.GetIsSpawned(), 5f);
			}
			EngineLoop.RunFor(0.3f);
			return instance;
		}
	}
}
