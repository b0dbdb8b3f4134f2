// Stand-in for the Unity engine's Renderer (stubs/UnityEngine): holds its materials and its
// property block; draws nothing. `material` gives the renderer its own copy of the shared one.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material Shared;
		Material Instance;
		readonly Dictionary<int, object> Properties = new Dictionary<int, object>();

		public Material sharedMaterial
		{
			get { return Shared; }
			set { Shared = value; Instance = null; }
		}

		public Material material
		{
			get
			{
				if (Instance == null)
				{
					Instance = Shared != null ? new Material(Shared) : new Material();
					Instance.name = (Shared != null ? Shared.name : "Default-Material") + " (Instance)";
					Shared = Instance;
				}
				return Instance;
			}
			set { Shared = value; Instance = value; }
		}

		public void GetPropertyBlock(MaterialPropertyBlock properties)
		{
			properties.Values.Clear();
			foreach (KeyValuePair<int, object> pair in Properties)
			{
				properties.Values[pair.Key] = pair.Value;
			}
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			Properties.Clear();
			if (properties == null)
			{
				return;
			}
			foreach (KeyValuePair<int, object> pair in properties.Values)
			{
				Properties[pair.Key] = pair.Value;
			}
		}
	}
}
