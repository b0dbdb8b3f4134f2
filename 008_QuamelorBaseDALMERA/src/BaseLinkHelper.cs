using Quamelor.BaseDALMERA.Development;
using UnityEngine;

namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// Opens links of the app. The base knows web addresses only and opens them outside the app.
	/// </summary>
	public class BaseLinkHelper : MonoBehaviour
	{
		public virtual bool OpenLink( string link )
		{
			if( string.IsNullOrEmpty( link ) || !System.Uri.TryCreate( link, System.UriKind.Absolute, out System.Uri address ) || ( address.Scheme != "http" && address.Scheme != "https" && address.Scheme != "mailto" ) )
			{
				DBug.Log( "Link can't be opened: " + link, "Quamelor.BaseDALMERA.BaseLinkHelper::OpenLink", VerbosityLevel.Warning );
				return false;
			}
			Application.OpenURL( link );
			return true;
		}
	}
}
