/*
 * On Awake, sets support contact details and gives the help menu three delegates for the logged-in
 * user's mail, first name and last name. These are passed as methods rather than their current
 * values.
 */
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Prirevo.AccountUtil;

using Quamelor.Packages.InterfaceDALMERA;
using UnityEngine;

namespace Quamelor.MilaLin
{
	public class AppSupport : MonoBehaviour
	{
		//  UNITY CALLS
		protected void Awake()
		{
			Support.Instance.SetContactDetails( "+00 00 000 00 00", "support@product.example" );

			HelpMenu.Instance.SetUp(( GetString ) Account.GetLoggedInUserMail, ( GetString ) Account.GetLoggedInUserFirstName,
				( GetString ) Account.GetLoggedInUserLastName);
		}
	}
}
