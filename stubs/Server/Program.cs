// Stand-in for the backend that the Prirevo client calls (stubs/Server): a manual start,
// "dotnet run --project stubs/Server [port]"; it runs until Enter or the end of input.
using System;

namespace StandIn.Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			using StandInServer server = new StandInServer();
			string url = server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
			Console.WriteLine("Stand-in server on " + url + " (UNITY_HOSTS=\"http://api.staging.example=" + url + ";http://web.staging.example=" + url + "\"); Enter stops it.");
			Console.ReadLine();
		}
	}
}
