/*
 * Pins the path layout: project files sit under /Projects/{id}/AR/{version}, uploads under
 * /Upload/AR/{id}, and the manufacturing service paths all extend one main folder under a given
 * root. Each check runs inside a TestScene.
 */
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Data;
using Xunit;

namespace Quamelor.Tests
{
	/// <summary>C11: where a project's files stand on the server and in the cache.</summary>
	public class PathTests
	{
		[Fact]
		public void ProjectCacheUploadAndResourcePaths()
		{
			using (new TestScene())
			{
				Assert.Equal("/Projects/42/AR/Live/ModelData.json", ProjectPath.GetModelDatabase("42", ProjectVersionType.Live));
				Assert.Equal("/Projects/42/AR/Update/Linux/model", ProjectPath.GetModelBundle("42", ProjectVersionType.Update));
				// Thumbnail index 3 is padded to two digits, giving ModelThumb03.
				Assert.Equal("/Projects/42/AR/Approval/ModelThumb03.jpg", ProjectPath.GetModelThumbnail("42", ProjectVersionType.Approval, 3));
				// ProjectVersionType.None turns into the folder name UNKNOWN.
				Assert.Equal("/Projects/42/AR/UNKNOWN/PreviewModel.obj", ProjectPath.GetPreviewModel("42", ProjectVersionType.None));
				// Microsites sit under AN, not AR, and passing true appends the unzip=true query.
				Assert.Equal("/Projects/42/AN/Microsites/7/Web?unzip=true", ProjectPath.GetProjectMicrositeWeb(new Id<ProjectId>(42), new Id<MicrositeId>(7), true));
				Assert.Equal("/Projects/Projects.index", CachePath.GetProjectsIndex_Full());
				Assert.Equal("/Upload/AR/42/conversion.ready", UploadPath.GetProject("42") + UploadPath.GetConversionReady());
				Assert.Equal("/Resources/AR/Linux/features", ResourcePath.GetFeatureBundle());
			}
		}

		[Fact]
		public void ManufacturingServicePathsExtendTheMainPath()
		{
			using (new TestScene())
			{
				ProjectInstanceMetadata project = new ProjectInstanceMetadata { Id = new Id<ProjectId>(5), Version = ProjectVersionType.Update };
				// The root "/cache" is put before the project path, and the other four paths hang
				// off main.
				ProjectPath.GetManufacturingServicePaths(project, "/cache", out string main, out string instructions, out string models, out string plans, out string sitePlans);
				Assert.Equal("/cache/Projects/5/AR/Update/ManufacturingService", main);
				Assert.Equal(main + "/Instructions.json", instructions);
				Assert.Equal(main + "/Models", models);
				Assert.Equal(main + "/Plans", plans);
				Assert.Equal(main + "/SitePlans", sitePlans);
			}
		}
	}
}
