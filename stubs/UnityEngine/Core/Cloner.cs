// Stand-in for the Unity engine (stubs/UnityEngine): Instantiate. A GameObject is cloned with its
// children and components; fields that point into the cloned hierarchy are pointed at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>A field value that must not be shared between an original and its Instantiate clone.</summary>
	internal interface ICloneOnInstantiate
	{
		object CloneForInstantiate();
	}

	/// <summary>A field value whose Instantiate copy points at the clone's objects (an event's persistent calls).</summary>
	internal interface IRemapOnInstantiate
	{
		object CloneForInstantiate(Func<Object, Object> remap);
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original is null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original is GameObject go)
			{
				return CloneGameObject(go, parent, worldPositionStays);
			}
			if (original is Component component)
			{
				GameObject clone = CloneGameObject(component.gameObject, parent, worldPositionStays);
				int index = component.gameObject.Components.IndexOf(component);
				return clone.Components[index];
			}
			Object copy = original.CloneRaw();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneGameObject(GameObject original, Transform parent, bool worldPositionStays)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(original, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (pair.Key is Component source && !(source is Transform))
				{
					CopyFields(source, pair.Value, source.GetType(), map);
				}
			}
			root.SetActiveRaw(false);
			root.transform.SetParent(parent, worldPositionStays);
			List<GameObject> none = new List<GameObject>();
			root.SetActiveRaw(original.activeSelf);
			root.ApplyActivationChanges(none);
			return root;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(original.name);
			clone.SetActiveRaw(original.activeSelf);
			if (original.transform.GetType() != typeof(Transform))
			{
				clone.AddComponent(original.transform.GetType());
			}
			clone.transform.CopyLocal(original.transform);
			clone.tag = original.tag;
			clone.layer = original.layer;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component c in original.Components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = clone.AttachRaw(c.GetType());
				if (c is Behaviour b)
				{
					((Behaviour)copy).enabled = b.enabled;
				}
				map[c] = copy;
			}
			foreach (Transform child in original.transform.Children)
			{
				GameObject childClone = CopyTree(child.gameObject, map);
				childClone.transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t.Assembly == typeof(Object).Assembly || IsSerialized(field))
					{
						field.SetValue(target, Remap(field.GetValue(source), map));
					}
				}
			}
		}

		/// <summary>
		/// What the engine serializes of a script, and so copies into a clone: public or
		/// [SerializeField] fields of serializable types. The others (dictionaries, delegates,
		/// private state) keep the clone's own initial values, so no collection is shared between
		/// an original and its clone. The engine's own components are copied whole.
		/// </summary>
		static bool IsSerialized(FieldInfo field)
		{
			if (field.IsNotSerialized || field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
			{
				return false;
			}
			return IsSerializable(field.FieldType);
		}

		static bool IsSerializable(Type type)
		{
			if (type.IsArray)
			{
				return IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(type.GetGenericArguments()[0]);
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(Events.UnityEventBase).IsAssignableFrom(type))
			{
				return true;
			}
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsGenericType)
			{
				return false;
			}
			return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case IRemapOnInstantiate remapped:
					return remapped.CloneForInstantiate(o => (Object)Remap(o, map));
				case ICloneOnInstantiate own:
					return own.CloneForInstantiate();
				case Array array when typeof(Object).IsAssignableFrom(array.GetType().GetElementType()):
					Array copy = (Array)array.Clone();
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(Remap(copy.GetValue(i), map), i);
					}
					return copy;
				case IList list when list.GetType().IsGenericType && typeof(Object).IsAssignableFrom(list.GetType().GetGenericArguments()[0]):
					IList listCopy = (IList)Activator.CreateInstance(list.GetType());
					foreach (object item in list)
					{
						listCopy.Add(Remap(item, map));
					}
					return listCopy;
				default:
					return value;
			}
		}
	}
}
