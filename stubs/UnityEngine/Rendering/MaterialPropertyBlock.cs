// Stand-in for the Unity engine's MaterialPropertyBlock (stubs/UnityEngine): the per-renderer
// property values, kept by property id.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class MaterialPropertyBlock
	{
		internal readonly Dictionary<int, object> Values = new Dictionary<int, object>();

		public void SetFloat(int nameID, float value)
		{
			Values[nameID] = value;
		}

		public void SetTexture(int nameID, Texture value)
		{
			Values[nameID] = value;
		}
	}
}
