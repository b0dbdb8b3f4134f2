// The host (host/): the engine's part. It starts the stand-in server on a free loopback port,
// points the client's fixed addresses at it (UNITY_HOSTS), builds the program's scene and runs the
// frame loop with the console on standard input and output, until quit or the end of the input.
// An optional first argument names the sub-app the scene's AppSwitch is set to (MilaLin when none).
// The licence key stays locked: the start stops at the first Key.CheckUnlocked and logs it.
using System;
using UnityEngine;

namespace StandIn.Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length > 0)
			{
				Host.SubApp = (SubAppType)Enum.Parse(typeof(SubAppType), args[0], true);
			}
			Host.StartServer();
			Console.WriteLine("Stand-in server on " + Host.Server.BaseUrl + "; data in " + Application.DataRoot);
			Host.BuildScene();
			new EngineConsole(Console.In, Console.Out).Run();
			Host.Server.Stop();
			return 0;
		}
	}
}
