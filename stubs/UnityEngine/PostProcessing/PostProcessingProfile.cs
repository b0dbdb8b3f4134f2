// Stand-in for Unity's post-processing stack (stubs/UnityEngine/PostProcessing): a profile asset;
// no image effects.
namespace UnityEngine.PostProcessing
{
	public class PostProcessingProfile : ScriptableObject
	{
	}
}
