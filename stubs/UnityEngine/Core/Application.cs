// Stand-in for the Unity engine's Application (stubs/UnityEngine): platform LinuxPlayer, every
// data path under one folder (the setting UNITY_DATA_PATH, or DataRoot set by the host), OpenURL
// prints the address.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string Root;

		/// <summary>The folder that holds every data path; set by the host or a test.</summary>
		public static string DataRoot
		{
			get
			{
				if (Root == null)
				{
					Root = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
					if (string.IsNullOrEmpty(Root))
					{
						Root = Path.Combine(Directory.GetCurrentDirectory(), "UnityData");
					}
				}
				return Root;
			}
			set
			{
				Root = value;
				PlayerPrefs.Reload();
			}
		}

		/// <summary>The last address given to OpenURL.</summary>
		public static string LastOpenedURL { get; private set; }

		static string Folder(string name)
		{
			string path = Path.Combine(DataRoot, name);
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		public static string dataPath
		{
			get { return Folder("data"); }
		}

		public static string streamingAssetsPath
		{
			get { return Folder("data/StreamingAssets"); }
		}

		public static string temporaryCachePath
		{
			get { return Folder("cache"); }
		}

		public static string consoleLogPath
		{
			get { return Path.Combine(Folder("logs"), "Player.log"); }
		}

		public static RuntimePlatform platform
		{
			// Fixed here, unlike Unity, where this is the value for the platform actually running.
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isMobilePlatform
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isFocused
		{
			get { return true; }
		}

		public static string version { get; set; } = "1.0";
		public static string productName { get; set; } = "Quamelor";
		public static string companyName { get; set; } = "Quamelor";
		public static string identifier { get; set; } = "com.quamelor.app";
		public static string unityVersion
		{
			get { return "stand-in"; }
		}
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; } = true;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.German;

		public static NetworkReachability internetReachability
		{
			// This stub always reports a local network, unlike Unity, which reports the device's
			// actual reachability.
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void OpenURL(string url)
		{
			LastOpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			Quit(0);
		}

		public static void Quit(int exitCode)
		{
			// This stub only logs and sets EngineLoop.QuitRequested, which the frame loop then
			// announces. Unlike Unity, the process keeps running until the host ends its own loop.
			Debug.Log("Application.Quit(" + exitCode + ")");
			EngineLoop.QuitRequested = true;
		}

		public static event Action quitting;

		internal static void RaiseQuitting()
		{
			quitting?.Invoke();
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		English,
		German,
		French,
		Italian,
		Unknown
	}
}
