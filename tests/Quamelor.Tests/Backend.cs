using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prirevo;
using Prirevo.AccountUtil;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.JSON;
using StandIn.Server;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Quamelor.Tests
{
	/// <summary>
	/// The stand-in server for the tests: one for the whole run, back to its seed for each test,
	/// with the client's staging addresses and the material API's address pointed at it through
	/// UNITY_HOSTS.
	/// </summary>
	public static class Backend
	{
		public const string Anna = "anna.berg@company.example";
		public const string AnnaPassword = "Seeblick-2021";
		public const string Admin = "admin@company.example";
		public const string AdminPassword = "admin-2019";

		static StandInServer Server;

		public static StandInServer Start()
		{
			if (Server == null)
			{
				Server = new StandInServer();
				Server.Start();
			}
			Server.Reset();
			PointAt(Server.BaseUrl);
			return Server;
		}

		public static void PointAt(string url)
		{
			Environment.SetEnvironmentVariable("UNITY_HOSTS", "http://api.staging.example=" + url + ";http://web.staging.example=" + url + ";https://www.mtextur.com=" + url);
		}

		/// <summary>Runs a coroutine of the client to its end; an exception it logs fails the test.</summary>
		public static void Run(IEnumerator routine, float seconds = 20f)
		{
			bool done = false;
			List<string> exceptions = new List<string>();
			Action<LogType, string> watch = (type, text) =>
			{
				if (type == LogType.Exception)
				{
					exceptions.Add(text);
				}
			};
			Debug.LogWritten += watch;
			try
			{
				Core.GetCoroutine(Then(routine, () => done = true));
				Assert.True(EngineLoop.RunUntil(() => done || exceptions.Count > 0, seconds), "the coroutine did not end");
			}
			finally
			{
				Debug.LogWritten -= watch;
			}
			Assert.Empty(exceptions);
		}

		static IEnumerator Then(IEnumerator routine, Action end)
		{
			yield return routine;
			end();
		}

		/// <summary>Runs a call of the client and returns the last text its callback got (null: none).</summary>
		public static string Answer(Func<SetString, IEnumerator> call)
		{
			CallbackData<string> answer = new CallbackData<string>();
			Run(call(answer.SetData));
			return answer.GetHasData() ? answer.GetData() : null;
		}

		/// <summary>Sends a request that the client built and waits for the answer.</summary>
		public static UnityWebRequest Send(UnityWebRequest www)
		{
			Run(SendAndWait(www));
			return www;
		}

		static IEnumerator SendAndWait(UnityWebRequest www)
		{
			yield return www.SendWebRequest();
		}

		public static JSONNode Json(UnityWebRequest www)
		{
			return JSONNode.Parse(www.downloadHandler.text);
		}

		/// <summary>The names in a /directory listing.</summary>
		public static string[] Names(string listing)
		{
			JSONNode entries = JSONNode.Parse(listing);
			return Enumerable.Range(0, entries.Count).Select(i => (string)entries[i]["name"]).ToArray();
		}

		public static string LogIn(string user = Anna, string password = AnnaPassword)
		{
			return Answer(callback => Account.CustomLogin(user, password, false, callback));
		}
	}
}
