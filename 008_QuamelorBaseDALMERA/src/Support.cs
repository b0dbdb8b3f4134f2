namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// Where users get help: the support hotline and mail address that the app sets.
	/// </summary>
	public class Support
	{
		private static Support _inst;

		public static Support Instance
		{
			get
			{
				if( _inst == null )
				{
					_inst = new Support();
				}
				return _inst;
			}
		}

		protected string Hotline = "";
		protected string Mail = "";

		public void SetContactDetails( string hotline, string mail )
		{
			Hotline = hotline;
			Mail = mail;
		}

		public string GetSupportMail()
		{
			return Mail;
		}

		public string GetSupportHotline()
		{
			return Hotline;
		}
	}
}
