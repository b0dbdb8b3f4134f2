// Stand-in for the Unity engine's ScriptableObject (stubs/UnityEngine).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			MessageCache.Invoke(instance, "Awake");
			MessageCache.Invoke(instance, "OnEnable");
			return instance;
		}

		public static ScriptableObject CreateInstance(string className)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (type.Name == className && typeof(ScriptableObject).IsAssignableFrom(type))
					{
						return CreateInstance(type);
					}
				}
			}
			return null;
		}
	}
}
