// Stand-in for the Unity engine's CanvasGroup (stubs/UnityEngine/UI): a group that is not
// interactable makes the selectables below it refuse input (Selectable.IsInteractable).
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}
