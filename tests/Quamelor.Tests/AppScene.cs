using System;
using System.Collections.Generic;
using System.IO;
using Quamelor.BaseDALMERA.UI;
using StandIn.Host;
using UnityEngine;
using Xunit;

namespace Quamelor.Tests
{
	/// <summary>
	/// The program's own scene as the host builds it, started behind the key against the shared
	/// stand-in server: a fresh TestScene (key open, new data folder), the host's scene, then frames
	/// until the start has ended (the region map is ready and no loading screen is open). The
	/// console drives it from there; the log is kept.
	/// </summary>
	public sealed class AppScene : IDisposable
	{
		readonly TestScene Scene;
		public readonly List<string> Log = new List<string>();

		/// <param name="beforeStart">Runs before the scene is built (server, saved settings, sub-app).</param>
		/// <param name="untilStarted">False: returns once the scene is built, before its first frame.</param>
		public AppScene(Action beforeStart = null, bool untilStarted = true)
		{
			Scene = new TestScene();
			Backend.Start();
			Debug.LogWritten += Watch;
			// A program starts with no active style; an earlier test's stays in the static field.
			Quamelor.BaseDALMERA.Interface.Style.AppStyleVariable.SetActiveStyle(null, false);
			beforeStart?.Invoke();
			Host.BuildScene();
			if (untilStarted)
			{
				Assert.True(EngineLoop.RunUntil(GetStarted, 60f), "The start did not end:\n" + string.Join("\n", Log));
			}
		}

		void Watch(LogType type, string text)
		{
			Log.Add(type + ": " + text);
		}

		/// <summary>The start has ended: the region map's world button is on and no loading screen is open.</summary>
		public static bool GetStarted()
		{
			return RegionMap.GetHasInstance() && RegionMap.Instance.WorldButton.interactable && BaseLoadingScreen.Instance.GetScreenCount() == 0;
		}

		/// <summary>Runs the commands through the console and returns what it printed.</summary>
		public string Console(params string[] commands)
		{
			StringWriter output = new StringWriter();
			new EngineConsole(new StringReader(string.Join("\n", commands)), output).Run();
			return output.ToString();
		}

		public bool Logged(string part)
		{
			return Log.Exists(line => line.Contains(part));
		}

		public void Dispose()
		{
			Debug.LogWritten -= Watch;
			Host.SubApp = SubAppType.MilaLin;
			// A failed ping leaves the app offline for the rest of the process; the next test starts online.
			Quamelor.BaseDALMERA.Capabilities.InternetCapabilities.Instance.SetOfflineMode(false);
			Scene.Dispose();
		}
	}
}
