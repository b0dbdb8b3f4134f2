using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quamelor.Tests
{
	/// <summary>
	/// A fresh scene for one test: no objects, the data paths in a new folder, and the licence key
	/// opened by reflection, since tests begin behind it; Dispose locks it again.
	/// </summary>
	public sealed class TestScene : IDisposable
	{
		public readonly string DataRoot;

		public TestScene(bool unlocked = true)
		{
			EngineLoop.Reset();
			DataRoot = Path.Combine(Path.GetTempPath(), "quamelor-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataRoot);
			Application.DataRoot = DataRoot;
			SetKey(unlocked);
		}

		public static void SetKey(bool unlocked)
		{
			typeof(Key).GetField("Unlocked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, unlocked);
		}

		public void Dispose()
		{
			SetKey(false);
			EngineLoop.Reset();
		}
	}
}
