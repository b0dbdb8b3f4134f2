using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// A UI that draws its screens into a list panel it is given.
	/// </summary>
	public class BaseListUI : MonoBehaviour
	{
		public IListPanel ListPanel;

		protected bool IsSetUp;

		/// <summary>
		/// Returns false when the UI was set up before; the panel is kept then.
		/// </summary>
		public virtual bool SetUp( IListPanel listPanel )
		{
			if( IsSetUp )
			{
				return false;
			}
			IsSetUp = true;
			ListPanel = listPanel;
			return true;
		}
	}
}
