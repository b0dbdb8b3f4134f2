// Stand-in for the Unity engine's Light (stubs/UnityEngine): its settings as values; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float shadowBias { get; set; } = 0.05f;
		public float shadowNormalBias { get; set; } = 0.4f;
	}
}
