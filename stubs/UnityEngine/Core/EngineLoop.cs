// Stand-in for the Unity engine (stubs/UnityEngine): the frame loop that the host and the tests
// drive. One Update() is one frame: Start, Update, coroutines, Invoke, LateUpdate, end of frame,
// then the objects whose Destroy is due; in the frame of Application.Quit, OnApplicationQuit last.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal sealed class PendingInvoke
		{
			internal readonly MonoBehaviour Target;
			internal readonly string Method;
			internal float Due;
			internal readonly float Repeat;

			internal PendingInvoke(MonoBehaviour target, string method, float due, float repeat)
			{
				Target = target;
				Method = method;
				Due = due;
				Repeat = repeat;
			}
		}

		internal static readonly List<Coroutine> Running = new List<Coroutine>();
		internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
		static readonly List<(Object Target, float Due)> Destroys = new List<(Object, float)>();
		static readonly Dictionary<Coroutine, int> SteppedInFrame = new Dictionary<Coroutine, int>();
		static float LastFrame = -1f;

		/// <summary>Set by Application.Quit; the host ends its loop.</summary>
		public static bool QuitRequested { get; internal set; }

		//  FRAMES

		public static void Update()
		{
			float now = Time.realtimeSinceStartup;
			float delta = LastFrame < 0f ? 0.02f : Mathf.Clamp(now - LastFrame, 0.0001f, 0.333f);
			LastFrame = now;
			Time.frameCount++;
			Time.unscaledDeltaTime = delta;
			Time.deltaTime = delta * Time.timeScale;
			Time.unscaledTime += delta;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour b in live)
			{
				if (b.Live && !b.Started)
				{
					b.Started = true;
					MessageCache.Invoke(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (b.Live)
				{
					MessageCache.Invoke(b, "Update");
				}
			}
			// No FixedUpdate is sent in this stub, and a yielded WaitForFixedUpdate falls to the
			// default case. So it resumes at the next frame's coroutine step, not after a physics
			// step as in Unity.
			StepCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (b.Live && b.Started)
				{
					MessageCache.Invoke(b, "LateUpdate");
				}
			}
			StepCoroutines(true);
			RunDestroys();
			AnnounceQuit();
		}

		/// <summary>Runs frames until the condition holds or the time is up; returns the condition.</summary>
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 30f)
		{
			float end = Time.realtimeSinceStartup + timeoutSeconds;
			while (!condition())
			{
				if (Time.realtimeSinceStartup > end)
				{
					return false;
				}
				Update();
				Thread.Sleep(1);
			}
			return true;
		}

		public static void RunFor(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			RunUntil(() => Time.realtimeSinceStartup >= end, seconds + 1f);
		}

		/// <summary>Destroys every object and forgets every coroutine and pending Invoke.</summary>
		public static void Reset()
		{
			foreach (GameObject go in SceneRegistry.Objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					go.DestroyNow();
				}
			}
			SceneRegistry.Objects.Clear();
			Running.Clear();
			SteppedInFrame.Clear();
			Invokes.Clear();
			Destroys.Clear();
			QuitRequested = false;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (GameObject go in SceneRegistry.Objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.Components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.Live)
					{
						result.Add(mb);
					}
				}
			}
			return result;
		}

		//  COROUTINES

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			Running.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void Stop(Coroutine coroutine)
		{
			coroutine.Finished = true;
			Running.Remove(coroutine);
			SteppedInFrame.Remove(coroutine);
			if (coroutine.Waiting is Coroutine child && child.Owner == coroutine.Owner && child.Nested)
			{
				Stop(child);
			}
		}

		static void Advance(Coroutine coroutine)
		{
			SteppedInFrame[coroutine] = Time.frameCount;
			coroutine.Waiting = null;
			coroutine.EndOfFrame = false;
			try
			{
				if (!coroutine.Routine.MoveNext())
				{
					Finish(coroutine);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				coroutine.Faulted = true;
				Finish(coroutine);
				return;
			}
			object current = coroutine.Routine.Current;
			switch (current)
			{
				case WaitForSeconds wait:
					coroutine.Waiting = wait;
					// Counted in real time here, so Time.timeScale has no effect. Unity's
					// WaitForSeconds uses scaled time and stalls while timeScale is 0.
					coroutine.ResumeAt = Time.realtimeSinceStartup + wait.Seconds;
					break;
				case WaitForEndOfFrame _:
					coroutine.Waiting = current;
					coroutine.EndOfFrame = true;
					break;
				case CustomYieldInstruction custom:
					coroutine.Waiting = custom;
					break;
				case IEnumerator nested:
					Coroutine child = new Coroutine(coroutine.Owner, nested) { Nested = true };
					coroutine.Waiting = child;
					Running.Add(child);
					Advance(child);
					break;
				default:
					coroutine.Waiting = current;
					break;
			}
		}

		static void Finish(Coroutine coroutine)
		{
			coroutine.Finished = true;
			Running.Remove(coroutine);
			SteppedInFrame.Remove(coroutine);
		}

		static bool Ready(Coroutine coroutine, bool endOfFrame)
		{
			if (coroutine.EndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (SteppedInFrame.TryGetValue(coroutine, out int frame) && frame >= Time.frameCount)
			{
				return false;
			}
			switch (coroutine.Waiting)
			{
				case null:
					return true;
				case WaitForSeconds _:
					return Time.realtimeSinceStartup >= coroutine.ResumeAt;
				case CustomYieldInstruction custom:
					return !custom.keepWaiting;
				case Coroutine child:
					return child.Finished && !child.Faulted;
				case AsyncOperation operation:
					return operation.isDone;
				default:
					return true;
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in Running.ToArray())
			{
				if (coroutine.Finished)
				{
					continue;
				}
				if (coroutine.Owner == null || !coroutine.Owner.gameObject.activeInHierarchy)
				{
					Stop(coroutine);
					continue;
				}
				if (Ready(coroutine, endOfFrame))
				{
					Advance(coroutine);
				}
			}
		}

		//  INVOKE AND DESTROY

		static void RunInvokes()
		{
			// Due times are real time in this stub, whereas Unity's Invoke follows scaled time and
			// does not fire while timeScale is 0.
			float now = Time.realtimeSinceStartup;
			foreach (PendingInvoke pending in Invokes.ToArray())
			{
				if (pending.Due > now)
				{
					continue;
				}
				if (pending.Target == null)
				{
					Invokes.Remove(pending);
					continue;
				}
				if (pending.Repeat > 0f)
				{
					pending.Due = now + pending.Repeat;
				}
				else
				{
					Invokes.Remove(pending);
				}
				if (pending.Target.gameObject.activeInHierarchy)
				{
					MessageCache.Invoke(pending.Target, pending.Method);
				}
			}
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			Destroys.Add((target, Time.realtimeSinceStartup + delay));
		}

		static void RunDestroys()
		{
			float now = Time.realtimeSinceStartup;
			foreach ((Object target, float due) in Destroys.ToArray())
			{
				if (due > now)
				{
					continue;
				}
				Destroys.Remove((target, due));
				if (!target.IsDestroyed)
				{
					target.DestroyNow();
				}
			}
		}

		//  QUIT

		static bool QuitAnnounced;

		/// <summary>
		/// At the end of the frame in which Application.Quit was called, each live script gets
		/// OnApplicationQuit and Application.quitting is raised, once a quit.
		/// </summary>
		static void AnnounceQuit()
		{
			if (!QuitRequested)
			{
				QuitAnnounced = false;
				return;
			}
			if (QuitAnnounced)
			{
				return;
			}
			QuitAnnounced = true;
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (b.Live)
				{
					MessageCache.Invoke(b, "OnApplicationQuit");
				}
			}
			Application.RaiseQuitting();
		}
	}
}
