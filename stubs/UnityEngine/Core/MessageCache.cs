// Stand-in for the Unity engine (stubs/UnityEngine): finds and calls the message methods
// (Awake, Start, Update, ...) a component declares, whatever their visibility.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class MessageCache
	{
		static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (Methods.TryGetValue((type, name), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			Methods[(type, name)] = found;
			return found;
		}

		internal static bool Has(object target, string name)
		{
			return Find(target.GetType(), name) != null;
		}

		/// <summary>
		/// Calls the message; an exception is logged, as the engine does, and does not stop the frame.
		/// An IEnumerator result (Start as a coroutine) is started on the behaviour.
		/// </summary>
		internal static void Invoke(object target, string name, object argument = null)
		{
			MethodInfo method = Find(target.GetType(), name);
			if (method == null)
			{
				return;
			}
			try
			{
				object[] args = method.GetParameters().Length == 1 ? new[] { argument } : null;
				object result = method.Invoke(target, args);
				if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
				{
					mb.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}
}
