using UnityEngine;
using UnityEngine.UI;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Gives the focus to a UI element: a given one, or the first input of the list panel shown
	/// last.
	/// </summary>
	public class UiElementSelection : MonoBehaviour
	{
		private static UiElementSelection _inst;

		public static UiElementSelection Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<UiElementSelection>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( UiElementSelection ).ToString() ).AddComponent<UiElementSelection>();
				}
				return _inst;
			}
		}

		private static BaseListPanel LastShownPanel;

		internal static void SetLastShownPanel( BaseListPanel panel )
		{
			LastShownPanel = panel;
		}

		public void Select( Selectable selectable )
		{
			if( selectable != null )
			{
				selectable.Select();
			}
		}

		public void ApplyFirstSelectable()
		{
			if( LastShownPanel != null )
			{
				Select( LastShownPanel.GetFirstSelectable() );
			}
		}
	}
}
