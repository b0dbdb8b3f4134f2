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
	}
}
