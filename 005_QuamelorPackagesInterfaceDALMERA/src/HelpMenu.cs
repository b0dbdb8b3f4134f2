/*
 * Runs a support dialog on the shared PanelUserFeedback panel. Open shows a main screen whose
 * buttons lead to problem, question and feedback screens, and each of those screens clears and
 * rebuilds the panel. Those screens offer a support mail option and a hotline line if support has
 * them configured. They also show an in-panel contact form when the user's mail can be read. Form
 * text is held in InputFieldText between the field's submit callback and the send button, then
 * sent as a bug report before the confirmation screen appears. SetUp supplies the user-identity
 * delegates, and fixed fallbacks are used when it has not been called.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.UI;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.Delegates;

namespace Quamelor.Packages.InterfaceDALMERA
{
	public class HelpMenu : MonoBehaviour
	{
		private static HelpMenu _inst;
		/// <summary>
		/// Lazily resolves the single instance: a HelpMenu already in the scene wins, and only if
		/// none is found is a new GameObject named after the type created. The result is cached in
		/// _inst.
		/// </summary>
		public static HelpMenu Instance
		{
			get
			{
				if (!_inst)
				{
					_inst = FindObjectOfType<HelpMenu>();
				}
				if (!_inst)
				{
					_inst = new GameObject(typeof(HelpMenu).ToString()).AddComponent<HelpMenu>();
				}
				return _inst;
			}
		}
		/// <summary>
		/// Only reports whether Instance has already cached an object, without finding or creating
		/// one. It can be false while a HelpMenu exists in the scene but Instance has not been read
		/// yet. UnityEngine.Object's overloaded comparison makes a destroyed instance count as
		/// null.
		/// </summary>
		public static bool GetHasInstance()
		{
			return _inst != null;
		}

		//--------//

		protected GetString AccessUserMail;
		protected GetString AccessUserFirstName;
		protected GetString AccessUserLastName;

		//--------//

		protected string GetUserMail() { return AccessUserMail != null ? AccessUserMail() : "clients@support.example"; }

		/// <summary>
		/// Like the mail getter, falls back to a fixed text when no delegate was supplied. A
		/// supplied delegate's result is returned as is, even if it is null or empty.
		/// </summary>
		protected string GetUserFirstName() { return AccessUserFirstName != null ? AccessUserFirstName() : "Unknown"; }

		protected string GetUserLastName() { return AccessUserLastName != null ? AccessUserLastName() : "User"; }

		/// <summary>
		/// True only when a mail delegate exists and currently returns a non-empty string. The
		/// fallback mail from GetUserMail does not count. The delegate is invoked on every check,
		/// and this result decides both the description text and whether the contact form is shown.
		/// </summary>
		protected bool CheckUserContact() { return AccessUserMail != null && !string.IsNullOrEmpty(AccessUserMail()); }

		/// <summary>
		/// Overwrites all three delegates together, so any argument left out resets that getter to
		/// its fallback.
		/// </summary>
		public void SetUp(GetString accessUserMail = null, GetString accessUserFirstName = null, GetString accessUserLastName = null)
		{
			AccessUserMail = accessUserMail;
			AccessUserFirstName = accessUserFirstName;
			AccessUserLastName = accessUserLastName;
		}

		//--------//

		protected string InputFieldTopic = "";
		/// <summary>
		/// Together with InputFieldTopic, this carries the form state from DisplayContactForm
		/// through SubmitInputField to SendInputField.
		/// </summary>
		protected string InputFieldText = "";
		
		protected void DisplayContactForm(string topicMail, string placeholderText)
		{
			InputFieldTopic = topicMail;
			// Cleared on every form display so text typed on an earlier screen is not sent under
			// the new topic.
			InputFieldText = "";
			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Input).AddTitle("Formular");
			// The typed text reaches InputFieldText only when the field reports it through
			// SubmitInputField.
			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Input).AddInputField(placeholderText, "", true, InputField.ContentType.Standard, null, SubmitInputField);
			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Input).AddButton(FontAwesome.Send, "senden", SendInputField);
		}
		
		protected void DisplayContactOptionDescription()
		{
			// The extra hint that points to the input area appears under the same CheckUserContact
			// condition that the screens use to add the form.
			if (CheckUserContact())
			{
				PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddText("Nutzen Sie eine der untenstehenden Möglichkeiten oder das Kontaktformular " + PanelUserFeedback.Instance.GetAreaLocationDescription(ListPanelAreaType.Input) + ", um mit uns in Kontakt zu treten:\n");
			}
			else
			{
				PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddText("Nutzen Sie eine dieser Möglichkeiten um mit uns in Kontakt zu treten:\n");
			}
		}
		
		protected void SubmitInputField(string text)
		{
			InputFieldText = text;
		}
		
		protected void SendInputField()
		{
			// Non-empty form text keeps SendBugReport from adding the "additional mail" note, and
			// requiresAction is true only on this path.
			SendBugReport(InputFieldTopic, InputFieldText, true);
			ShowScreen_Sent();
		}

		//--------//
		
		protected void SendMail_Problem()
		{
			// Files a bug report with empty content, so the note about a separate mail is
			// appended. It then opens the mail editor addressed to the support mail with a
			// prefilled subject and body.
			SendBugReport("Problem");
			Quamelor.BaseDALMERA.Mail.OpenMailEditor(Application.productName + " Problemmeldung", "Guten Tag\n\nIch habe ein Problem in Ihrer App \"" + Application.productName + "\":\n\n\nBesten Dank für Ihre Unterstützung", Quamelor.BaseDALMERA.Support.Instance.GetSupportMail());
		}
		
		protected void SendMail_Question()
		{
			SendBugReport("Question");
			Quamelor.BaseDALMERA.Mail.OpenMailEditor(Application.productName + " Frage", "Guten Tag\n\nIch habe eine Frage zu Ihrer App \"" + Application.productName + "\":\n\n\nBesten Dank für Ihre Unterstützung", Quamelor.BaseDALMERA.Support.Instance.GetSupportMail());
		}
		
		protected void SendMail_Feedback()
		{
			SendBugReport("Feeback");
			Quamelor.BaseDALMERA.Mail.OpenMailEditor(Application.productName + " Feedback", "Guten Tag\n\nIch habe eine Rückmeldung zu Ihrer App \"" + Application.productName + "\":\n\n\nBesten Dank für Ihre Unterstützung", Quamelor.BaseDALMERA.Support.Instance.GetSupportMail());
		}
		
		protected void SendBugReport(string reason, string inputFieldContent = "", bool requiresAction = false)
		{
			// Example: reason "Problem" in a product named X gives "Reason for this mail: Problem
			// in X.\n", followed by the note line when inputFieldContent is null or empty.
			string additionalInformation = "Reason for this mail: " + reason + " in " + (Application.productName) + ".\n";
			if (string.IsNullOrEmpty(inputFieldContent))
			{
				additionalInformation += "You should receive an additional mail directly from them.";
			}
			// Runs as a coroutine on this component, so it advances across frames and is tied to
			// this GameObject's lifetime. The user identity comes from the getters and their
			// fallbacks.
			StartCoroutine(Quamelor.BaseDALMERA.Mail.SendBugReport(Quamelor.BaseDALMERA.Support.Instance.GetSupportMail(), GetUserMail(), GetUserFirstName(), GetUserLastName(), requiresAction, inputFieldContent, additionalInformation));
		}

		//--------//

		protected virtual void ShowScreen_Main()
		{
			// Every screen starts by clearing the panel so controls from the previous screen do
			// not accumulate.
			PanelUserFeedback.Instance.ClearPanel();
			PanelUserFeedback.Instance.ShowPanel("Support", "");
			PanelUserFeedback.Instance.MarkAsWarning();

			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddText("Um welche Art der Anfrage handelt es sich?\n");
			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton(FontAwesome.Critical,	"Problem", ShowScreen_Problem);
			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF128",	"Frage", ShowScreen_Question);
			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton(FontAwesome.Feedback,	"Feedback", ShowScreen_Feedback);

			// The main screen is the root, so it exits through Close and passes no further
			// navigation target.
			PanelUserFeedback.Instance.EndList(DialogNavigationType.Exit | DialogNavigationType.ForwardDisabled | DialogNavigationType.Indicated, Close, null, null);
		}
		
		protected virtual void ShowScreen_Problem()
		{
			PanelUserFeedback.Instance.ClearPanel();
			PanelUserFeedback.Instance.ShowPanel("Problem", "");
			PanelUserFeedback.Instance.MarkAsWarning();

			DisplayContactOptionDescription();

			// The hotline appears only when one is configured. Its button is made
			// non-interactable, so it only displays the number.
			if (!string.IsNullOrEmpty(Quamelor.BaseDALMERA.Support.Instance.GetSupportHotline()))
			{
				var hotline = (PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF095",	"Hotline: " + Quamelor.BaseDALMERA.Support.Instance.GetSupportHotline()));
				hotline.GetButton().interactable = false;
			}
			if (!string.IsNullOrEmpty(Quamelor.BaseDALMERA.Support.Instance.GetSupportMail()))
			{
				PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF0E0",		"Schreiben Sie uns: " + Quamelor.BaseDALMERA.Support.Instance.GetSupportMail(), SendMail_Problem);
			}
			
			if (CheckUserContact())
			{
				DisplayContactForm("Problem", "Immer wenn...");
			}
			
			// Passes ShowScreen_Main alongside Close so navigation can return to the request-type
			// choice.
			PanelUserFeedback.Instance.EndList(DialogNavigationType.Exit | DialogNavigationType.BackDisabled | DialogNavigationType.Indicated, Close, ShowScreen_Main, null);
		}
		
		protected virtual void ShowScreen_Question()
		{
			PanelUserFeedback.Instance.ClearPanel();
			PanelUserFeedback.Instance.ShowPanel("Frage", "");
			PanelUserFeedback.Instance.MarkAsWarning();

			DisplayContactOptionDescription();

			if (!string.IsNullOrEmpty(Quamelor.BaseDALMERA.Support.Instance.GetSupportMail()))
			{
				PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF0E0",		"Schreiben Sie uns: " + Quamelor.BaseDALMERA.Support.Instance.GetSupportMail(), SendMail_Question);
			}
			// The question screen lists mail before hotline, the reverse of the problem screen.
			if (!string.IsNullOrEmpty(Quamelor.BaseDALMERA.Support.Instance.GetSupportHotline()))
			{
				var hotline = (PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF095",	"Hotline: " + Quamelor.BaseDALMERA.Support.Instance.GetSupportHotline()));
				hotline.GetButton().interactable = false;
			}
			
			if (CheckUserContact())
			{
				DisplayContactForm("Question", "Wie kann ich...");
			}
			
			PanelUserFeedback.Instance.EndList(DialogNavigationType.Exit | DialogNavigationType.BackDisabled | DialogNavigationType.Indicated, Close, ShowScreen_Main, null);
		}
		
		/// <summary>
		/// Unlike the other two request screens, this one offers no hotline entry.
		/// </summary>
		protected virtual void ShowScreen_Feedback()
		{
			PanelUserFeedback.Instance.ClearPanel();
			PanelUserFeedback.Instance.ShowPanel("Feedback", "");
			PanelUserFeedback.Instance.MarkAsWarning();

			DisplayContactOptionDescription();

			if (!string.IsNullOrEmpty(Quamelor.BaseDALMERA.Support.Instance.GetSupportMail()))
			{
				PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddButton("\uF0E0",		"Schreiben Sie uns: " + Quamelor.BaseDALMERA.Support.Instance.GetSupportMail(), SendMail_Feedback);
			}

			if (CheckUserContact())
			{
				DisplayContactForm("Feedback", "Ich finde... weil...");
			}
			
			PanelUserFeedback.Instance.EndList(DialogNavigationType.Exit | DialogNavigationType.BackDisabled | DialogNavigationType.Indicated, Close, ShowScreen_Main, null);
		}

		protected virtual void ShowScreen_Sent()
		{
			PanelUserFeedback.Instance.ClearPanel();
			PanelUserFeedback.Instance.ShowPanel("Senden erfolgreich!", "");
			PanelUserFeedback.Instance.MarkAsWarning();

			PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.Content).AddText("Vielen Dank für Ihren Beitrag.\n\nIhre Anfrage wurde entgegengenommen und wird demnächst von uns verarbeitet.\n");
			
			// Both navigation callbacks given here are Close, so leaving this screen either way
			// clears the panel.
			PanelUserFeedback.Instance.EndList(DialogNavigationType.Forward | DialogNavigationType.BackDisabled | DialogNavigationType.Exit | DialogNavigationType.Indicated, Close, Close, null);
		}

		//--------//

		public virtual void Open()
		{
			// Subclasses can override the virtual screens; Open always starts at the main screen.
			ShowScreen_Main();
		}

		public virtual void Close()
		{
			// Only clears the shared panel. The delegates and form fields keep their values for
			// the next Open.
			PanelUserFeedback.Instance.ClearPanel();
		}
	}
}
