// Stand-in for the Unity engine's Font (stubs/UnityEngine): a font asset, kept as its name.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
