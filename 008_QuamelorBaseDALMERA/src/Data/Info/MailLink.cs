namespace Quamelor.BaseDALMERA.Data.Info
{
	/// <summary>
	/// A link that opens the user's mail program with a mail to write: its address is the mailto:
	/// link (ToString).
	/// </summary>
	public class MailLink
	{
		public string Subject = "";
		public string Body = "";
		public string To = "";

		public static MailLink CreateInstance( string subject, string body, string to )
		{
			return new MailLink { Subject = subject, Body = body, To = to };
		}

		public override string ToString()
		{
			return Mail.GetMailEditorLink( Subject, Body, To );
		}
	}
}
