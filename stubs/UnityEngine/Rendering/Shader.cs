// Stand-in for the Unity engine's Shader (stubs/UnityEngine): no rendering. A shader is a named
// blank object; the global shader values are kept so that what the code sets can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, object> Globals = new Dictionary<string, object>();

		public Shader()
		{
		}

		Shader(string shaderName)
		{
			name = shaderName;
		}

		/// <summary>
		/// Any name gives a new shader of that name, never null, and each call a distinct object;
		/// Unity's Shader.Find gives null when no shader has that name.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader(name);
		}

		public static int PropertyToID(string name)
		{
			return name.GetHashCode();
		}

		//  GLOBALS

		public static void SetGlobalFloat(string name, float value)
		{
			Globals[name] = value;
		}

		public static float GetGlobalFloat(string name)
		{
			return Globals.TryGetValue(name, out object value) && value is float f ? f : 0f;
		}

		public static void SetGlobalInt(string name, int value)
		{
			Globals[name] = (float)value;
		}

		public static int GetGlobalInt(string name)
		{
			return (int)GetGlobalFloat(name);
		}

		public static void SetGlobalVector(string name, Vector4 value)
		{
			Globals[name] = value;
		}

		public static Vector4 GetGlobalVector(string name)
		{
			return Globals.TryGetValue(name, out object value) && value is Vector4 v ? v : Vector4.zero;
		}

		public static void SetGlobalColor(string name, Color value)
		{
			Globals[name] = value;
		}

		public static Color GetGlobalColor(string name)
		{
			return Globals.TryGetValue(name, out object value) && value is Color c ? c : Color.clear;
		}

		public static void SetGlobalTexture(string name, Texture value)
		{
			Globals[name] = value;
		}

		public static Texture GetGlobalTexture(string name)
		{
			return Globals.TryGetValue(name, out object value) ? value as Texture : null;
		}

		public static void SetGlobalFloatArray(string name, float[] values)
		{
			Globals[name] = (float[])values.Clone();
		}

		public static void SetGlobalFloatArray(string name, List<float> values)
		{
			Globals[name] = values.ToArray();
		}

		public static float[] GetGlobalFloatArray(string name)
		{
			return Globals.TryGetValue(name, out object value) && value is float[] a ? (float[])a.Clone() : null;
		}

		public static void SetGlobalVectorArray(string name, Vector4[] values)
		{
			Globals[name] = (Vector4[])values.Clone();
		}

		public static void SetGlobalVectorArray(string name, List<Vector4> values)
		{
			Globals[name] = values.ToArray();
		}

		public static Vector4[] GetGlobalVectorArray(string name)
		{
			return Globals.TryGetValue(name, out object value) && value is Vector4[] a ? (Vector4[])a.Clone() : null;
		}
	}
}
