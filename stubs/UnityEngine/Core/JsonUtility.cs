// Stand-in for the Unity engine's JsonUtility (stubs/UnityEngine): writes and reads the serialized
// fields (public or [SerializeField]) of plain types, enums as numbers, [Serializable] classes
// and structs, arrays and lists; other members are left out, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return "";
			}
			JsonNode node = Write(obj, obj.GetType());
			return node.ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
		}

		/// <summary>
		/// Any type is created and filled, where Unity throws an ArgumentException for
		/// MonoBehaviour or ScriptableObject types and points to FromJsonOverwrite.
		/// </summary>
		public static T FromJson<T>(string json)
		{
			object target = typeof(T).IsValueType ? Activator.CreateInstance(typeof(T)) : Activator.CreateInstance(typeof(T), true);
			target = Read(JsonNode.Parse(json), typeof(T), target);
			return (T)target;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json))
			{
				return;
			}
			Read(JsonNode.Parse(json), objectToOverwrite.GetType(), objectToOverwrite);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			foreach (Type t in chain)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsNotSerialized || field.IsInitOnly || field.Name.Contains("<"))
					{
						continue;
					}
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && Supported(field.FieldType))
					{
						yield return field;
					}
				}
			}
		}

		static bool Supported(Type type)
		{
			if (type.IsPrimitive || type == typeof(string) || type.IsEnum)
			{
				return true;
			}
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && Supported(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Supported(type.GetGenericArguments()[0]);
			}
			// Fields that hold Unity objects are left out of the JSON, where Unity writes them as
			// their instance ID.
			if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && type.Namespace != "System";
		}

		static JsonNode Write(object value, Type type)
		{
			if (value == null)
			{
				return type == typeof(string) ? JsonValue.Create("") : (JsonNode)new JsonArray();
			}
			switch (value)
			{
				case string s:
					return JsonValue.Create(s);
				case bool b:
					return JsonValue.Create(b);
				case Enum e:
					return JsonValue.Create(Convert.ToInt64(e, CultureInfo.InvariantCulture));
				case float f:
					return JsonValue.Create(f);
				case double d:
					return JsonValue.Create(d);
				case IConvertible c when type.IsPrimitive:
					return JsonValue.Create(Convert.ToDecimal(c, CultureInfo.InvariantCulture));
				case IList list:
					JsonArray array = new JsonArray();
					Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
					foreach (object item in list)
					{
						array.Add(Write(item, element));
					}
					return array;
			}
			JsonObject obj = new JsonObject();
			foreach (FieldInfo field in Fields(value.GetType()))
			{
				obj[field.Name] = Write(field.GetValue(value), field.FieldType);
			}
			return obj;
		}

		static object Read(JsonNode node, Type type, object existing)
		{
			if (node == null)
			{
				return existing;
			}
			if (type == typeof(string))
			{
				return node is JsonValue ? node.ToString() : existing;
			}
			if (type == typeof(bool))
			{
				return node.GetValueKind() == JsonValueKind.True;
			}
			if (type.IsEnum)
			{
				return Enum.ToObject(type, node.GetValue<long>());
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				if (!(node is JsonArray array))
				{
					return existing;
				}
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (JsonNode item in array)
				{
					items.Add(Read(item, element, element.IsValueType ? Activator.CreateInstance(element) : (element == typeof(string) ? "" : Activator.CreateInstance(element, true))));
				}
				if (!type.IsArray)
				{
					return items;
				}
				Array result = Array.CreateInstance(element, items.Count);
				items.CopyTo(result, 0);
				return result;
			}
			if (!(node is JsonObject obj))
			{
				return existing;
			}
			object target = existing ?? Activator.CreateInstance(type, true);
			foreach (FieldInfo field in Fields(type))
			{
				if (obj.TryGetPropertyValue(field.Name, out JsonNode child))
				{
					field.SetValue(target, Read(child, field.FieldType, field.GetValue(target)));
				}
			}
			return target;
		}
	}
}
