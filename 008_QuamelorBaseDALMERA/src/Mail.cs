using System;
using System.Collections;
using System.Net.Mail;
using System.Threading.Tasks;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Globalization;
using UnityEngine;

namespace Quamelor.BaseDALMERA
{
	/// <summary>
	/// Mail from the app: a mailto: link that the user's mail program opens, or a mail that the app
	/// composes and sends itself. The setting QUAMELOR_SMTP_HOST ("host" or "host:port") names the
	/// server that sends it; QUAMELOR_MAIL_PICKUP names a folder where each mail lands as a file.
	/// </summary>
	public static class Mail
	{
		public const string SenderAddress = "app-services@company.example";

		public static string GetMailEditorLink( string subject, string body, string to )
		{
			return "mailto:" + to + "?subject=" + Uri.EscapeDataString( subject ?? "" ) + "&body=" + Uri.EscapeDataString( body ?? "" );
		}

		public static void OpenMailEditor( string subject, string body, string to )
		{
			Application.OpenURL( GetMailEditorLink( subject, body, to ) );
		}

		/// <summary>
		/// Sends a mail in the app's name; the sender's name is the project and person it is sent for.
		/// </summary>
		public static IEnumerator SendFromArchServices( string to, string senderProjectName, string firstName, string lastName, string subject, string body, Language language )
		{
			MailMessage message = new MailMessage( new MailAddress( SenderAddress, senderProjectName + ": " + firstName + " " + lastName ), new MailAddress( to ) );
			message.Subject = subject;
			message.Body = body;
			yield return Send( message );
		}

		/// <summary>
		/// Sends a bug report to the given address (support) in the app's name: who sends it (a
		/// reply goes to them), whether it needs action, their text, the extra information, the
		/// app and device, and the log file when there is one.
		/// </summary>
		public static IEnumerator SendBugReport( string to, string userMail, string firstName, string lastName, bool requiresAction, string content, string additionalInformation )
		{
			if( string.IsNullOrEmpty( to ) )
			{
				DBug.Log( "No address to send the bug report to", "Quamelor.BaseDALMERA.Mail::SendBugReport", VerbosityLevel.Warning );
				yield break;
			}
			MailMessage message = new MailMessage( new MailAddress( SenderAddress, Application.productName + ": " + firstName + " " + lastName ), new MailAddress( to ) );
			if( MailAddress.TryCreate( userMail, out MailAddress replyTo ) )
			{
				message.ReplyToList.Add( replyTo );
			}
			message.Subject = ( requiresAction ? "[Action required] " : "" ) + "Bug report " + Application.productName + ": " + firstName + " " + lastName;
			message.Body =
				"From: " + firstName + " " + lastName + " <" + userMail + ">\n" +
				"Requires action: " + ( requiresAction ? "yes" : "no" ) + "\n\n" +
				"Message:\n" + ( string.IsNullOrEmpty( content ) ? "-" : content ) + "\n\n" +
				additionalInformation + "\n\n" +
				"App: " + Application.productName + " " + Application.version + " (" + Application.platform + ")\n" +
				"Device: " + SystemInfo.deviceModel + ", " + SystemInfo.operatingSystem + "\n";
			string log = Application.consoleLogPath;
			if( !string.IsNullOrEmpty( log ) && System.IO.File.Exists( log ) )
			{
				byte[] bytes = System.IO.File.ReadAllBytes( log );
				message.Attachments.Add( new Attachment( new System.IO.MemoryStream( bytes ), System.IO.Path.GetFileName( log ) ) );
			}
			yield return Send( message );
		}

		static IEnumerator Send( MailMessage message )
		{
			SmtpClient client = CreateClient();
			if( client == null )
			{
				DBug.Log( "No mail server set (QUAMELOR_SMTP_HOST or QUAMELOR_MAIL_PICKUP): " + message.Subject, "Quamelor.BaseDALMERA.Mail::Send", VerbosityLevel.Warning );
				yield break;
			}
			Task sending = client.SendMailAsync( message );
			while( !sending.IsCompleted )
			{
				yield return null;
			}
			if( sending.IsFaulted )
			{
				DBug.Log( "Sending failed: " + sending.Exception.GetBaseException().Message, "Quamelor.BaseDALMERA.Mail::Send", VerbosityLevel.Error );
			}
			client.Dispose();
			message.Dispose();
		}

		static SmtpClient CreateClient()
		{
			string pickup = Environment.GetEnvironmentVariable( "QUAMELOR_MAIL_PICKUP" );
			if( !string.IsNullOrEmpty( pickup ) )
			{
				System.IO.Directory.CreateDirectory( pickup );
				return new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = System.IO.Path.GetFullPath( pickup ) };
			}
			string host = Environment.GetEnvironmentVariable( "QUAMELOR_SMTP_HOST" );
			if( string.IsNullOrEmpty( host ) )
			{
				return null;
			}
			string[] parts = host.Split( ':' );
			return new SmtpClient( parts[ 0 ], parts.Length > 1 ? int.Parse( parts[ 1 ] ) : 25 );
		}

		public static void OpenMailEditor( string subject, string body, string to, string cc )
		{
			string link = GetMailEditorLink( subject, body, to );
			if( !string.IsNullOrEmpty( cc ) )
			{
				link += "&cc=" + Uri.EscapeDataString( cc );
			}
			Application.OpenURL( link );
		}
	}
}
