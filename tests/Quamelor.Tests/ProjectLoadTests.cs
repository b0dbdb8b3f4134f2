using Quamelor.ArchDALMERA.Project;
using Quamelor.BaseDALMERA.Data;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	public class ProjectLoadTests
	{
		[Fact]
		public void FullLoadEntersTheFirstModel()
		{
			using (new TestScene())
			{
				Quamelor.BaseDALMERA.Development.DBug.Verbosity = Quamelor.BaseDALMERA.Development.VerbosityLevel.Info; UnityEngine.Debug.LogWritten += (t, m) => System.IO.File.AppendAllText("/tmp/qlog.txt", t + " " + m + "\n");
				ProjectInstance instance = SampleProject.Load();
				Assert.Equal(2, instance.GetModelControllers().Count);
				Assert.True(instance.GetModelControllers()[0].ModelGeometry.GetIsSpawned());
			}
		}
	}
}
