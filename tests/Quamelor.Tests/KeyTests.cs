/*
 * With the key left locked, the key check, the root projects path and the database access must
 * each throw UnauthorizedAccessException.
 */
using System;
using Quamelor.ArchStructureDALMERA;
using Xunit;

namespace Quamelor.Tests
{
	public class KeyTests
	{
		[Fact]
		public void LockedKeyRefusesThePathsAndTheServer()
		{
			using (new TestScene(unlocked: false))
			{
				Assert.Throws<UnauthorizedAccessException>(() => Key.CheckUnlocked());
				Assert.Throws<UnauthorizedAccessException>(() => ProjectPath.GetRootProjects());
				Assert.Throws<UnauthorizedAccessException>(() => Prirevo.DataUtil.Database.GetDatabase());
			}
		}
	}
}
