using System.Collections.Generic;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Gets the paths a file explorer picked; an empty list when it was aborted.
	/// </summary>
	public delegate void ExplorerCallback( List<string> paths );
}
