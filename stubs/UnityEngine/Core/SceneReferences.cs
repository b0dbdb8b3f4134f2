// Stand-in for the Unity engine (stubs/UnityEngine): there is no scene file, so before a project
// component wakes, each of its serialized fields that holds a Unity object and is still null gets
// the scene's existing component of that type, else a new blank object: a child GameObject for a
// GameObject, Transform or component, a blank asset for textures, sprites, materials and the like.
// A UI element's field takes the holder's own part; a serialized array or List starts empty.
// Objects that the program itself builds at run time are no part of a scene file: a component
// that the program's own code adds to a child object (an object that already has a parent) is left
// unwired, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class SceneReferences
	{
		static readonly Type[] Generic = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsNotSerialized || field.Name.Contains("<"))
					{
						continue;
					}
					if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
					{
						yield return field;
					}
				}
			}
		}

		internal static void Fill(Component component)
		{
			if (component.GetType().Assembly == typeof(Object).Assembly || IsBuiltAtRunTime(component))
			{
				return;
			}
			foreach (FieldInfo field in SerializedFields(component.GetType()))
			{
				Type type = field.FieldType;
				if (field.GetValue(component) == null && IsSerializedList(type))
				{
					field.SetValue(component, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
					continue;
				}
				if (!typeof(Object).IsAssignableFrom(type) || Generic.Contains(type) || (field.GetValue(component) as Object) != null)
				{
					continue;
				}
				Object value = Make(component, field.Name, type);
				if (value != null)
				{
					field.SetValue(component, value);
				}
			}
		}

		static Object Make(Component owner, string fieldName, Type type)
		{
			if (type == typeof(GameObject))
			{
				return Child(owner, fieldName).gameObject;
			}
			if (type == typeof(Transform))
			{
				return Child(owner, fieldName);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				Object existing = IsOwnPart(type) ? owner.gameObject.GetComponents(type).FirstOrDefault(c => c != owner) : SceneRegistry.FindAll(type, true).FirstOrDefault(o => o != owner);
				if (existing != null || type.IsAbstract)
				{
					return existing;
				}
				Transform child = Child(owner, fieldName);
				return child.gameObject.GetComponent(type) ?? child.gameObject.AddComponent(type);
			}
			if (type.IsAbstract)
			{
				return null;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				return ScriptableObject.CreateInstance(type);
			}
			try
			{
				Object blank = (Object)Activator.CreateInstance(type, true);
				blank.name = fieldName;
				return blank;
			}
			catch (MissingMethodException)
			{
				return null;
			}
		}

		/// <summary>A UI element (RectTransform or UIBehaviour) is a part of the object that holds the
		/// field: its own component of that type, else a new child; never another object's.</summary>
		static bool IsOwnPart(Type type)
		{
			return typeof(RectTransform).IsAssignableFrom(type) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type);
		}

		/// <summary>A serialized array or List is never null in the engine: it starts empty.</summary>
		static bool IsSerializedList(Type type)
		{
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			return element != null && (typeof(Object).IsAssignableFrom(element) || element.IsPrimitive || element.IsEnum || element == typeof(string) || element.IsDefined(typeof(SerializableAttribute), false));
		}

		static Transform Child(Component owner, string fieldName)
		{
			GameObject go = new GameObject(fieldName);
			go.transform.SetParent(owner.transform, false);
			return go.transform;
		}

		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Component, object> RunTimeParts = new System.Runtime.CompilerServices.ConditionalWeakTable<Component, object>();

		/// <summary>
		/// Decided when the component is added: true when AddComponent was called by code of the
		/// component's own assembly on an object that has a parent (not by the stand-in wiring a scene).
		/// </summary>
		static bool IsBuiltAtRunTime(Component component)
		{
			if (RunTimeParts.TryGetValue(component, out object known))
			{
				return (bool)known;
			}
			bool builtAtRunTime = false;
			if (component.transform != null && component.transform.parent != null)
			{
				System.Diagnostics.StackFrame[] frames = new System.Diagnostics.StackTrace(false).GetFrames();
				for (int i = 0; i < frames.Length - 1; i++)
				{
					MethodBase method = frames[i].GetMethod();
					if (method == null || method.Name != "AddComponent" || method.DeclaringType != typeof(GameObject))
					{
						continue;
					}
					int caller = i + 1;
					while (caller < frames.Length && frames[caller].GetMethod()?.Name == "AddComponent")
					{
						caller++;
					}
					builtAtRunTime = caller < frames.Length && frames[caller].GetMethod()?.DeclaringType?.Assembly == component.GetType().Assembly;
					break;
				}
			}
			RunTimeParts.AddOrUpdate(component, builtAtRunTime);
			return builtAtRunTime;
		}
	}
}
