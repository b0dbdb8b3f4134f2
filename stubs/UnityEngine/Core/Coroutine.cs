// Stand-in for the Unity engine's yield instructions (stubs/UnityEngine).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal string MethodName;
		internal bool Finished;
		internal object Waiting;
		internal float ResumeAt;
		internal bool EndOfFrame;
		internal bool Nested;
		/// <summary>Ended by an exception: a coroutine waiting for it is never resumed, as in the engine.</summary>
		internal bool Faulted;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
			MethodName = routine.GetType().Name;
			int start = MethodName.IndexOf('<');
			int end = MethodName.IndexOf('>');
			if (start >= 0 && end > start)
			{
				MethodName = MethodName.Substring(start + 1, end - start - 1);
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return Predicate(); }
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float Until;

		public WaitForSecondsRealtime(float time)
		{
			Until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting
		{
			get { return Time.realtimeSinceStartup < Until; }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; }
		public virtual float progress { get; internal set; }
		public int priority { get; set; }
		/// <summary>
		/// A plain flag in this stub. In Unity, setting it false keeps a scene load from finishing,
		/// with progress held at 0.9.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed;

		internal void RaiseCompleted()
		{
			completed?.Invoke(this);
		}
	}
}
