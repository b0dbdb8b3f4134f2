// Stand-in for the Unity engine's Object (stubs/UnityEngine): names, destruction with Unity's
// null semantics, Instantiate as a clone, and the scene queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int NextInstanceId = 1;
		internal int InstanceId = NextInstanceId++;
		internal bool IsDestroyed;

		public virtual string name { get; set; } = "";
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return InstanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		//  DESTRUCTION

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj is null)
			{
				return;
			}
			EngineLoop.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored and any object is destroyed, where Unity refuses to
		/// destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if (obj is null || obj.IsDestroyed)
			{
				return;
			}
			obj.DestroyNow();
		}

		/// <summary>
		/// Does nothing in this stub, where Unity moves the object to a scene that is kept across
		/// scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		internal virtual void DestroyNow()
		{
			IsDestroyed = true;
		}

		internal Object CloneRaw()
		{
			Object clone = (Object)MemberwiseClone();
			clone.InstanceId = NextInstanceId++;
			return clone;
		}

		//  NULL SEMANTICS

		static bool IsNull(Object o)
		{
			return o is null || o.IsDestroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other is null)
			{
				return IsDestroyed;
			}
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return InstanceId;
		}

		//  INSTANTIATE

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Instantiate(original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Cloner.Clone(original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T clone = (T)Cloner.Clone(original, parent, false);
			Transform t = clone is GameObject go ? go.transform : (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, true);
		}

		//  SCENE QUERIES

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T FindObjectOfType<T>(bool includeInactive) where T : Object
		{
			return (T)SceneRegistry.FindAll(typeof(T), includeInactive).FirstOrDefault();
		}

		public static Object FindObjectOfType(Type type)
		{
			return SceneRegistry.FindAll(type, false).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return SceneRegistry.FindAll(typeof(T), false).Cast<T>().ToArray();
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			return SceneRegistry.FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return SceneRegistry.FindAll(type, false).ToArray();
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}
}
