// Stand-in for the Unity engine's MonoBehaviour (stubs/UnityEngine): coroutines and Invoke.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		//  COROUTINES

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (Owner == null || !Owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineLoop.Start(this, routine);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			System.Reflection.MethodInfo method = MessageCache.Find(GetType(), methodName);
			object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
			return StartCoroutine((IEnumerator)method.Invoke(this, args));
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				EngineLoop.Stop(routine);
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineLoop.Running.Where(c => c.Routine == routine).ToArray())
			{
				EngineLoop.Stop(c);
			}
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineLoop.Running.Where(c => c.Owner == this && c.MethodName == methodName).ToArray())
			{
				EngineLoop.Stop(c);
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineLoop.Running.Where(c => c.Owner == this).ToArray())
			{
				EngineLoop.Stop(c);
			}
		}

		//  INVOKE

		public void Invoke(string methodName, float time)
		{
			// Due times use the real clock here, so timeScale has no effect, unlike Unity, whose
			// Invoke runs on scaled time.
			EngineLoop.Invokes.Add(new EngineLoop.PendingInvoke(this, methodName, Time.realtimeSinceStartup + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.Invokes.Add(new EngineLoop.PendingInvoke(this, methodName, Time.realtimeSinceStartup + time, repeatRate));
		}

		public void CancelInvoke()
		{
			EngineLoop.Invokes.RemoveAll(i => i.Target == this);
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.Invokes.RemoveAll(i => i.Target == this && i.Method == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineLoop.Invokes.Any(i => i.Target == this && i.Method == methodName);
		}

		public bool IsInvoking()
		{
			return EngineLoop.Invokes.Any(i => i.Target == this);
		}
	}
}
