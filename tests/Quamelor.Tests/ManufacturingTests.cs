using System;
using System.IO;
using System.Linq;
using Prirevo.DataUtil;
using Prirevo.ProjectUtil;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
using Xunit;
using Project = Prirevo.ProjectUtil.Project;

namespace Quamelor.Tests
{
	public class ManufacturingTests
	{
		static void Stage(string folder, string name)
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, name), name);
		}

		[Fact]
		public void TaskIsUploadedWithItsModelsThenDownloadedAndArchived()
		{
			using (new TestScene())
			{
				Backend.Start();
				Backend.LogIn();
				string mail = Path.Combine(Application.DataRoot, "Mail");
				Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", mail);
				try
				{
					ProjectInstanceMetadata seeblick = new ProjectMetadata(Backend.Answer(callback => Project.GetProjectMetadata(callback, 1))).ToProjectInstanceMetadata(ProjectVersionType.Update);
					ManufacturingService service = ManufacturingService.Instance;
					Stage(service.GetPathManufacturingService(seeblick, ManufacturingService.FileCategory.Model), "Haus.fbx");
					Stage(service.GetPathManufacturingService(seeblick, ManufacturingService.FileCategory.Plan), "Grundriss.pdf");
					Stage(service.GetPathManufacturingService(seeblick, ManufacturingService.FileCategory.SitePlan), "Situation.pdf");
					ManufacturingInstructions instructions = ScriptableObject.CreateInstance<ManufacturingInstructions>();
					instructions.SetLayerDivision("Geschosse");
					Backend.Run(service.SendTask(seeblick, instructions));

					Assert.Equal(new[] { "Instructions.json", "Models", "Plans", "SitePlans" }, Backend.Names(Backend.Answer(callback => Project.FindFiles(callback, ProjectVersionType.Update, "/ManufacturingService", "1"))));
					// The models, and only they, go to the model upload archive, with a conversion request.
					Assert.Equal(new[] { "Haus.new.fbx" }, Backend.Names(Backend.Answer(callback => Project.FindFiles(callback, ProjectVersionType.Update, "/UploadArchive/model", "1"))));
					Assert.Contains("conversion.ready", Backend.Names(Backend.Answer(callback => Upload.FindFiles("1", callback, false))));
					Assert.Contains("Seeblick (1)", File.ReadAllText(Directory.GetFiles(mail).Single()));

					Directory.Delete(PathsLocal.GetCACHE() + ProjectPath.GetManufacturingService(seeblick), true);
					Backend.Run(service.DownloadToArchive(seeblick));
					Assert.True(service.GetHasUploadedFiles(seeblick));
					Assert.Equal("Geschosse", service.GetInstructions(seeblick).LayerDivision);
					Assert.Equal("Grundriss", service.GetFiles(seeblick, ManufacturingService.FileCategory.Plan).Single().FileName);
					string archived = Directory.GetDirectories(PathsLocalShared.GetOUT() + ProjectPath.GetManufacturingService(seeblick)).Single();
					Assert.True(File.Exists(archived + "/Models/Haus.fbx"));
				}
				finally
				{
					Environment.SetEnvironmentVariable("QUAMELOR_MAIL_PICKUP", null);
				}
			}
		}
	}
}
