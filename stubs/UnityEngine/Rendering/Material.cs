// Stand-in for the Unity engine's Material (stubs/UnityEngine): no rendering. A material keeps its
// shader and the properties the code sets, so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, object> pair in source.Properties)
			{
				Properties[pair.Key] = pair.Value;
			}
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public bool HasProperty(string name)
		{
			return Properties.ContainsKey(name);
		}

		public void SetColor(string name, Color value)
		{
			Properties[name] = value;
		}

		public Color GetColor(string name)
		{
			return Properties.TryGetValue(name, out object value) && value is Color c ? c : Color.white;
		}

		public void SetFloat(string name, float value)
		{
			Properties[name] = value;
		}

		public float GetFloat(string name)
		{
			return Properties.TryGetValue(name, out object value) && value is float f ? f : 0f;
		}

		public void SetInt(string name, int value)
		{
			Properties[name] = (float)value;
		}

		public int GetInt(string name)
		{
			return (int)GetFloat(name);
		}

		public void SetVector(string name, Vector4 value)
		{
			Properties[name] = value;
		}

		public Vector4 GetVector(string name)
		{
			return Properties.TryGetValue(name, out object value) && value is Vector4 v ? v : Vector4.zero;
		}

		public void SetTexture(string name, Texture value)
		{
			Properties[name] = value;
		}

		public Texture GetTexture(string name)
		{
			return Properties.TryGetValue(name, out object value) ? value as Texture : null;
		}

		public void EnableKeyword(string keyword)
		{
			Properties["keyword:" + keyword] = true;
		}

		public void DisableKeyword(string keyword)
		{
			Properties.Remove("keyword:" + keyword);
		}

		public bool IsKeywordEnabled(string keyword)
		{
			return Properties.ContainsKey("keyword:" + keyword);
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			Properties[name + "_ST.scale"] = value;
		}

		public Vector2 GetTextureScale(string name)
		{
			return Properties.TryGetValue(name + "_ST.scale", out object value) && value is Vector2 v ? v : Vector2.one;
		}
	}
}
