/*
 * Adds a lazily found or created singleton to the shared tool panel for the major tools;
 * GetHasInstance reports only whether an instance is cached. ToolAdmin sets it up without a parent
 * panel.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.UI;

namespace Quamelor.Packages.InterfaceDALMERA.EditorInterface
{
	/**
	 * @var	_inst		mono instance of this class
	 */
	public class MajorToolPanel: ToolPanel
	{
		// ------------------------- fields --------------------------

		// Singleton pattern
		private static MajorToolPanel _inst;
		public static MajorToolPanel Instance
		{
			get {
				if( ! _inst )
				{
					_inst = GameObject.FindObjectOfType<MajorToolPanel>();
				}
				if( ! _inst )
				{
					_inst = (
						new GameObject( typeof( MajorToolPanel ).ToString() )
					).AddComponent<MajorToolPanel>();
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
