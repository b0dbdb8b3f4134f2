/*
 * Holds a single GridLayoutGroup, found in the scene or created on demand, and switches its fill
 * order on request.
 */
using UnityEngine;
using UnityEngine.UI;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;

namespace Quamelor.Packages.InterfaceDALMERA
{
	public class ScreenMenu : MonoBehaviour
	{
		private static ScreenMenu _inst;
		public static ScreenMenu Instance
		{
			get
			{
				if (!_inst)
				{
					_inst = FindObjectOfType<ScreenMenu>();
				}
				if (!_inst)
				{
					_inst = new GameObject(typeof(ScreenMenu).ToString()).AddComponent<ScreenMenu>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}

		public GridLayoutGroup Layout;

		//--------//

		public void SetOrientation(GridLayoutGroup.Axis orientation)
		{
			// The requested orientation maps to the opposite start axis: Horizontal sets Vertical
			// and Vertical sets Horizontal. Layout must be assigned before the call.
			switch (orientation)
			{
				case GridLayoutGroup.Axis.Horizontal:
					Layout.startAxis = GridLayoutGroup.Axis.Vertical;
					break;

				case GridLayoutGroup.Axis.Vertical:
					Layout.startAxis = GridLayoutGroup.Axis.Horizontal;
					break;
			}
		}
	}
}
