/*
 * Sends a purchase request notice by mail to a fixed list of receivers when the owner of a project
 * asks to pay for it. The coroutine must run on an active instance, since it starts the
 * per-receiver send coroutines through this MonoBehaviour.
 */
#region Namespaces

using System;
using System.Collections;
using System.Diagnostics;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Globalization;
using Quamelor.BaseDALMERA.VersionUtil;
using Prirevo.AccountUtil;
using Prirevo.DataUtil;
using Prirevo.ProjectUtil;
using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion

public class MailService : MonoBehaviour

{
    #region Attributes

    public static MailService WorldReference;

    protected bool IsSetUp;

    protected bool IsAwoken;

    /// <summary>
    /// Every address here gets its own copy of the notice.
    /// </summary>
    [Header("Attributes")] private string[] ProjectPurchaseReceiver = {"services@company.example", "staff1@company.example", "staff2@company.example", "staff3@company.example"};

    #endregion

    #region Events

    protected void Awake()
    {
        if (IsAwoken) return;
        IsAwoken = true;

        WorldReference = this;
    }

    #endregion


    public IEnumerator SendPurchaseServiceNotice(ProjectMetadata projectData)
    {
        // Only the project's owner may trigger the notice; for any other logged-in account the
        // attempt is logged and the coroutine ends without sending.
        if (projectData.GetOwner().GetId() != Account.GetLoggedInAccountDetails().GetId())
        {
            Debug.LogError("MailService::SendPurchaseServiceNotice: Somebody aside the Owner tries to pay the Project!");
            yield break;
        }

        var Subject = "Purchase: New invoice requested! (" + projectData.GetName() + " (Id: " + projectData.GetId() + ")";
        // The body combines the project's name, ID and price description with the logged-in user's
        // full description and the president's name and mail read from the database.
        var Message = "A user wishes to purchase a project!\n\n" +
                      "If this is the first purchase of the user, make sure his organization is correct.\n" +
                      "When contacting any organization, always clearly state, that they are not allowed\n" +
                      "to save or process the userdata.\n\n" +
                      "Please send the user a mail with the necessary information:\n" +
                      "> Our current version of the information pamphlet, which you receive from our marketing department.\n" +
                      "> The invoice with the appropriate sum.\n\n" +
                      "Please inform the person who acts as president for the app, as soon as the invoiced is paid.\n" +
                      "\n" +
                      "Project: " + projectData.GetName() + " (Id: " + projectData.GetId() + ")\n" +
                      projectData.GetPriceDescription() + "\n" +
                      "\n" +
                      "User:\n" +
                      Account.GetLoggedInAccountDetails().GetFullDescription() + "\n" +
                      "\n" +
                      "President:\n" +
                      Database.GetDatabase().GetPresidentFullName() + "\n" +
                      Database.GetDatabase().GetPresidentMail();

        for (var i = 0; i < ProjectPurchaseReceiver.Length; i++)
        {
            // Each send is awaited before the next starts, so receivers are mailed one after
            // another in array order, in German.
            yield return StartCoroutine(Mail.SendFromArchServices(ProjectPurchaseReceiver[i], AppVersion.WorldReference.GetAppName(), "Team", "Admin", Subject, Message, Language.DE));
            // A random pause of 0.2 to 0.6 seconds follows every send, so four receivers add
            // between 0.8 and 2.4 seconds in total.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.6f));
        }
    }
    
}
