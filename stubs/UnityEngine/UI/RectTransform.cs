// Stand-in for the Unity engine's RectTransform (stubs/UnityEngine/UI): the rectangle of a UI
// object as plain values; no layout pass computes it.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		internal override void CopyLocal(Transform source)
		{
			base.CopyLocal(source);
			if (source is RectTransform rect)
			{
				anchorMin = rect.anchorMin;
				anchorMax = rect.anchorMax;
				anchoredPosition = rect.anchoredPosition;
				sizeDelta = rect.sizeDelta;
				pivot = rect.pivot;
			}
		}

		public enum Axis
		{
			Horizontal,
			Vertical
		}

		public enum Edge
		{
			Left,
			Right,
			Top,
			Bottom
		}

		/// <summary>The rectangle in local space, from the size and the pivot (anchors stretch by the parent's rectangle).</summary>
		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta;
				if (parent is RectTransform container)
				{
					Vector2 parentSize = container.rect.size;
					size += Vector2.Scale(anchorMax - anchorMin, parentSize);
				}
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set
			{
				Vector2 offset = value - (anchoredPosition - Vector2.Scale(sizeDelta, pivot));
				sizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set
			{
				Vector2 offset = value - (anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot));
				sizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, pivot);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 delta = sizeDelta;
			float parentSize = parent is RectTransform container ? container.rect.size[i] : 0f;
			delta[i] = size - parentSize * (anchorMax[i] - anchorMin[i]);
			sizeDelta = delta;
		}

		/// <summary>Anchors the rectangle to one edge of its parent, inset from it, with the given size along that axis.</summary>
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			Vector2 anchorsMin = anchorMin;
			Vector2 anchorsMax = anchorMax;
			anchorsMin[axis] = end ? 1f : 0f;
			anchorsMax[axis] = end ? 1f : 0f;
			anchorMin = anchorsMin;
			anchorMax = anchorsMax;
			Vector2 delta = sizeDelta;
			delta[axis] = size;
			sizeDelta = delta;
			Vector2 position = anchoredPosition;
			position[axis] = end ? -inset - size * (1f - pivot[axis]) : inset + size * pivot[axis];
			anchoredPosition = position;
		}
	}
}
