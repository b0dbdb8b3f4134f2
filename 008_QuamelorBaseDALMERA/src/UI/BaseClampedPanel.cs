using UnityEngine;
using UnityEngine.EventSystems;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Keeps its panel no larger than MaxSize while enabled; ClearClamping gives the panel back the
	/// size it had.
	/// </summary>
	public class BaseClampedPanel : UIBehaviour
	{
		public Vector2 MaxSize = new Vector2( 1920f, 1080f );

		protected bool IsClamped;
		protected Vector2 UnclampedSize;

		protected void LateUpdate()
		{
			RectTransform rect = GetComponent<RectTransform>();
			if( rect == null )
			{
				return;
			}
			Vector2 size = IsClamped ? UnclampedSize : rect.sizeDelta;
			Vector2 clamped = Vector2.Min( size, MaxSize );
			if( clamped != rect.sizeDelta )
			{
				if( !IsClamped )
				{
					UnclampedSize = rect.sizeDelta;
					IsClamped = true;
				}
				rect.sizeDelta = clamped;
			}
		}

		public void ClearClamping()
		{
			if( !IsClamped )
			{
				return;
			}
			RectTransform rect = GetComponent<RectTransform>();
			if( rect != null )
			{
				rect.sizeDelta = UnclampedSize;
			}
			IsClamped = false;
		}
	}
}
