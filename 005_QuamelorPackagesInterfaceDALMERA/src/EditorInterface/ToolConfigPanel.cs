using UnityEngine;

using Quamelor.BaseDALMERA.UI;

namespace Quamelor.Packages.InterfaceDALMERA.EditorInterface
{
	/**
	 *
	 * @var _inst				Die Kopie von ToolConfigPanel
	 */
	public class ToolConfigPanel: BaseListPanel
	{
		// ------------------------------- fields ------------------------------

		// Singleton pattern
	    private static ToolConfigPanel _inst;
	    public static ToolConfigPanel Instance
	    {
	        get{
	            if( ! _inst )
	            {
	                _inst = GameObject.FindObjectOfType<ToolConfigPanel>();
	            }
	            if( ! _inst )
	            {
	                _inst = ( new GameObject( typeof( ToolConfigPanel ).ToString() ) )
						.AddComponent<ToolConfigPanel>();
	            }
	            return _inst;
	        }
	    }
	    public static bool GetHasInstance()
	    {
	        return _inst != null;
	    }


		/**
		 *	return	if set up. A layer schould not be set up twice
		 */
		public override bool SetUp()
		{
			// Passes on base.SetUp's result, so a repeated call reports false and this panel adds
			// no setup of its own.
			if( ! base.SetUp() )
			{
				return false;
			}

			return true;
		}
	}
}
