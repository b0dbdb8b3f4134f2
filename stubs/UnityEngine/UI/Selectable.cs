// Stand-in for the Unity engine's Selectable and Navigation (stubs/UnityEngine/UI): what can take
// input. It takes none while it or a CanvasGroup above it is not interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Navigation navigation { get; set; } = Navigation.defaultNavigation;
		public Graphic targetGraphic { get; set; }

		public virtual bool IsInteractable()
		{
			if (!interactable)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (!group.enabled)
					{
						continue;
					}
					if (!group.interactable)
					{
						return false;
					}
					if (group.ignoreParentGroups)
					{
						return true;
					}
				}
			}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject);
			}
		}

		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
	}

	public struct Navigation
	{
		[System.Flags]
		public enum Mode
		{
			None = 0,
			Horizontal = 1,
			Vertical = 2,
			Automatic = 3,
			Explicit = 4
		}

		public Mode mode { get; set; }

		public static Navigation defaultNavigation
		{
			get { return new Navigation { mode = Mode.Automatic }; }
		}
	}
}
