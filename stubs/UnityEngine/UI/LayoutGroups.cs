// Stand-in for the Unity engine's layout components (stubs/UnityEngine/UI): plain holders of their
// settings; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		public Axis startAxis { get; set; } = Axis.Horizontal;
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }

		public enum Constraint
		{
			Flexible = 0,
			FixedColumnCount = 1,
			FixedRowCount = 2
		}

		public Constraint constraint { get; set; } = Constraint.Flexible;
		public int constraintCount { get; set; } = 2;
	}

	public class AspectRatioFitter : UIBehaviour
	{
		public float aspectRatio { get; set; } = 1f;
	}

	public class LayoutElement : UIBehaviour
	{
		public float minHeight { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
	}

	public static class LayoutRebuilder
	{
		/// <summary>
		/// Does nothing in this stub; Unity's ForceRebuildLayoutImmediate recomputes the layout of
		/// the given RectTransform and its children at once.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}
