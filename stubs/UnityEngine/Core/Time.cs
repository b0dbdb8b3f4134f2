// Stand-in for the Unity engine's Time (stubs/UnityEngine): the real clock, advanced by EngineLoop.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		internal static readonly Stopwatch Clock = Stopwatch.StartNew();

		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; } = 0.02f;
		/// <summary>
		/// Returns deltaTime unsmoothed, where Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime
		{
			get { return deltaTime; }
		}
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float timeSinceLevelLoad
		{
			get { return time; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)Clock.Elapsed.TotalSeconds; }
		}
	}
}
