using Quamelor.BaseDALMERA.UI;
using UnityEngine;

namespace Quamelor.BaseDALMERA.Tools
{
	/// <summary>
	/// The screenshot tool's screen in the list panel it is set up with.
	/// </summary>
	public class Screenshot_UI : BaseListUI
	{
		private static Screenshot_UI _inst;

		public static Screenshot_UI Instance
		{
			get
			{
				if( !_inst )
				{
					_inst = FindObjectOfType<Screenshot_UI>();
				}
				if( !_inst )
				{
					_inst = new GameObject( typeof( Screenshot_UI ).ToString() ).AddComponent<Screenshot_UI>();
				}
				return _inst;
			}
		}

		public void Open()
		{
			ListPanel.ClearPanel();
			ListPanel.ShowPanel( "Screenshot", "\uF030" );
		}
	}
}
