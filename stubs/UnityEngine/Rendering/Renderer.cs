// Stand-in for the Unity engine's Renderer (stubs/UnityEngine): no drawing; a renderer keeps its
// materials and its property block, and its bounds come from the object's mesh.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] Materials = new Material[0];

		public bool enabled { get; set; } = true;

		public Material[] sharedMaterials
		{
			get { return (Material[])Materials.Clone(); }
			set { Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material[] materials
		{
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}

		public Material sharedMaterial
		{
			get { return Materials.Length == 0 ? null : Materials[0]; }
			set
			{
				if (Materials.Length == 0)
				{
					Materials = new Material[1];
				}
				Materials[0] = value;
			}
		}

		public Material material
		{
			// Unity gives this renderer its own copy on first read; this stub returns the shared
			// material.
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				Bounds local = filter.sharedMesh.bounds;
				// Rotation is ignored here; Unity's box encloses the rotated mesh.
				return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
			}
		}

		readonly Dictionary<int, object> Properties = new Dictionary<int, object>();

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
