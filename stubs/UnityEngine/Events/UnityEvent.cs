// Stand-in for the Unity engine's events (stubs/UnityEngine): listeners added at run time. An
// Instantiate clone starts with no listeners of its own, as in the engine; the persistent
// (inspector-wired) calls go along, pointed at the clone's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase : ICloneOnInstantiate, IRemapOnInstantiate
	{
		protected readonly List<Delegate> Listeners = new List<Delegate>();

		public int GetPersistentEventCount()
		{
			return Persistent.Count;
		}

		public void RemoveAllListeners()
		{
			Listeners.RemoveAll(l => !Persistent.Contains(l));
		}

		object ICloneOnInstantiate.CloneForInstantiate()
		{
			return Activator.CreateInstance(GetType());
		}

		internal readonly List<Delegate> Persistent = new List<Delegate>();

		/// <summary>An inspector-wired call (UnityEditor.Events.UnityEventTools): kept by RemoveAllListeners
		/// and carried into Instantiate clones.</summary>
		internal void AddPersistent(Delegate call)
		{
			Persistent.Add(call);
			Listeners.Add(call);
		}

		object IRemapOnInstantiate.CloneForInstantiate(Func<Object, Object> remap)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (Delegate call in Persistent)
			{
				Object target = call.Target as Object;
				Object mapped = target is null ? null : remap(target);
				copy.AddPersistent(mapped is null || ReferenceEquals(mapped, target) ? call : Delegate.CreateDelegate(call.GetType(), mapped, call.Method));
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			Listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			// List.Remove takes out only the first equal delegate, and it can take out a
			// persistent one; Unity's RemoveListener drops every matching run-time call and leaves
			// persistent calls alone.
			Listeners.Remove(call);
		}

		public void Invoke()
		{
			foreach (Delegate listener in Listeners.ToArray())
			{
				((UnityAction)listener)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			Listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			Listeners.Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate listener in Listeners.ToArray())
			{
				((UnityAction<T0>)listener)(arg0);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call)
		{
			Listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0, T1> call)
		{
			Listeners.Remove(call);
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate listener in Listeners.ToArray())
			{
				((UnityAction<T0, T1>)listener)(arg0, arg1);
			}
		}
	}
}
