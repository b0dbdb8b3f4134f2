// Stand-in for the Unity engine's Material (stubs/UnityEngine): an asset with a name and a main
// texture; no rendering.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture { get; set; }

		internal Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
		}
	}
}
