/*
 * Adds a lazily found or created singleton to the shared tool panel for the minor tools;
 * GetHasInstance reports only whether an instance is cached. ToolAdmin sets it up with the major
 * panel as its parent.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.UI;

namespace Quamelor.Packages.InterfaceDALMERA.EditorInterface
{
	/**
	 * @var	_inst		mono instance of this class
	 */
	public class MinorToolPanel: ToolPanel
	{
		// ------------------------- fields --------------------------

		// Singleton pattern
		private static MinorToolPanel _inst;
		public static MinorToolPanel Instance
		{
			get {
				if( ! _inst )
				{
					_inst = GameObject.FindObjectOfType<MinorToolPanel>();
				}
				if( ! _inst )
				{
					_inst = (
						new GameObject( typeof( MinorToolPanel ).ToString() )
					).AddComponent<MinorToolPanel>();
				}
				return _inst;
			}
		}
		public static bool GetHasInstance()
		{
			return _inst != null;
		}
	}
}
