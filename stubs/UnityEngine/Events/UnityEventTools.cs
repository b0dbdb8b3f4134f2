// Stand-in for the Unity editor's UnityEventTools (stubs/UnityEngine): wires a persistent call, as
// the inspector does when a scene or prefab is built. The call's target must be a Unity object.
using System;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
		{
			Add(unityEvent, call);
		}

		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
		{
			Add(unityEvent, call);
		}

		static void Add(UnityEventBase unityEvent, Delegate call)
		{
			if (!(call.Target is UnityEngine.Object))
			{
				throw new ArgumentException("Could not register callback " + call.Method.Name + ": the target must be a UnityEngine.Object.");
			}
			unityEvent.AddPersistent(call);
		}

		/// <summary>A persistent call with a bool argument set in the inspector (e.g. GameObject.SetActive, false).</summary>
		public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
		{
			if (!(call.Target is UnityEngine.Object))
			{
				throw new ArgumentException("Could not register callback " + call.Method.Name + ": the target must be a UnityEngine.Object.");
			}
			UnityAction withArgument = () => call(argument);
			unityEvent.AddPersistent(withArgument);
		}

		/// <summary>A persistent call with an int argument set in the inspector.</summary>
		public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
		{
			if (!(call.Target is UnityEngine.Object))
			{
				throw new ArgumentException("Could not register callback " + call.Method.Name + ": the target must be a UnityEngine.Object.");
			}
			UnityAction withArgument = () => call(argument);
			unityEvent.AddPersistent(withArgument);
		}

		/// <summary>A persistent call without argument on an event of any kind (the event's argument is not passed).</summary>
		public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
		{
			if (!(call.Target is UnityEngine.Object))
			{
				throw new ArgumentException("Could not register callback " + call.Method.Name + ": the target must be a UnityEngine.Object.");
			}
			Type eventType = unityEvent.GetType();
			while (eventType != null && !(eventType.IsGenericType && eventType.GetGenericTypeDefinition() == typeof(UnityEvent<>)))
			{
				eventType = eventType.BaseType;
			}
			if (eventType == null)
			{
				unityEvent.AddPersistent(call);
				return;
			}
			MethodInfo ignore = typeof(UnityEventTools).GetMethod(nameof(IgnoreArgument), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(eventType.GetGenericArguments());
			unityEvent.AddPersistent((Delegate)ignore.Invoke(null, new object[] { call }));
		}

		static UnityAction<T0> IgnoreArgument<T0>(UnityAction call)
		{
			return argument => call();
		}
	}
}
