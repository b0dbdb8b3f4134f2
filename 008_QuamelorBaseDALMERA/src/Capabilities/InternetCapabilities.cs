using System.Net.NetworkInformation;

namespace Quamelor.BaseDALMERA.Capabilities
{
	/// <summary>
	/// Whether the app may reach the internet: a network is up and the user did not choose the
	/// offline mode.
	/// </summary>
	public class InternetCapabilities
	{
		private static InternetCapabilities _inst;

		public static InternetCapabilities Instance
		{
			get
			{
				if( _inst == null )
				{
					_inst = new InternetCapabilities();
				}
				return _inst;
			}
		}

		protected bool OfflineMode;

		public void SetOfflineMode( bool value )
		{
			OfflineMode = value;
		}

		public bool GetHasInternet()
		{
			return !OfflineMode && NetworkInterface.GetIsNetworkAvailable();
		}
	}
}
