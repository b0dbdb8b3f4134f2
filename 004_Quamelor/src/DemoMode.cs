/*
 * Puts projects that have no active subscription into a demo state and shows a German-language
 * demo dialog for them. CheckProject is the entry point. It reports whether a project is a demo
 * and, unless told not to, calls EnableDemoMode. EnableDemoMode runs at most once per instance and
 * skips any account for which GetIsPresident(true) is true. The dialog is built on the shared
 * PanelUserFeedback panel. Its button handlers clear the panel, rebuild it, open an info page, or
 * start a checkout coroutine for the stored project.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

using Quamelor.BaseDALMERA.Character;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;

using Prirevo.AccountUtil;
using Prirevo.ProjectUtil;
using Prirevo.WeblinkUtil;

public class DemoMode : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake so other code can reach the instance without a scene lookup.
    /// </summary>
    public static DemoMode WorldReference;

    [Header("Connections")]
    public GameObject DemoPopup;
    public GameObject DemoTexture;
    public Text ProjectName;

    protected bool IsSetUp = false;
    protected bool IsAwoken = false;

    protected bool DemoModeEnabled = false;
    protected ProjectMetadata DemoProject = null;


    public bool GetDemoModeEnabled()
    {
        return DemoModeEnabled;
    }

    protected void Awake()
    {
        if (!IsAwoken)
        {
            IsAwoken = true;
            WorldReference = this;
        }
    }

    /// <summary>
    /// Calls Awake directly so WorldReference is registered even before Unity runs its own Awake;
    /// the IsAwoken guard makes the second call do nothing.
    /// </summary>
    public void SetUp()
    {
        Awake();
        IsSetUp = true;
    }


    protected void OnClickLater()
    {
        PanelUserFeedback.Instance.ClearPanel();
    }

    protected void OnClickMoreInfos()
    {
        AppSwitch.WorldReference.GetSubApp().OpenLandingPageInfoCreator();
    }

    protected void OnClickPurchase()
    {
        // DemoProject is set only in EnableDemoMode, which is also what opens the dialog holding
        // this button.
        StartCoroutine(Weblink.OpenCheckout(DemoProject.GetId()));
    }

    protected void OnClickAbortPurchase()
    {
        // Clears the panel and then builds the demo dialog again from scratch.
        PanelUserFeedback.Instance.ClearPanel();
        OpenDemoPopup();
    }

    protected void OnClickClose()
    {
        PanelUserFeedback.Instance.ClearPanel();
    }


    private void EnableDemoMode(ProjectMetadata projectData)
    {
        DBug.Log(string.Empty, "DemoMode::EnableDemoMode", (VerbosityLevel)7, false);

        // Once demo mode is on, later projects neither replace DemoProject nor reopen the dialog.
        // A null account does not block demo mode; only a president account does.
        if (DemoModeEnabled)
            return;
        AccountData accountData = Account.GetLoggedInAccountDetails();
        if(accountData != null && accountData.GetIsPresident(true))
        {
            return;
        }

        DBug.Log("Enabling", "DemoMode::EnableDemoMode", (VerbosityLevel)8, false);

        // DemoProject is stored before OpenDemoPopup runs, because the dialog reads the project's
        // name.
        DemoModeEnabled = true;
        DemoProject = projectData;

        OpenDemoPopup();
        DemoTexture.SetActive(true);
    }

    private void OpenDemoPopup()
    {
        PanelUserFeedback.Instance.ShowPanel(  "Demoprojekt", "");
        PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("Ihr Projekt ist in der Testphase:") ;
        PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("\n" + DemoProject.GetName() + "\n") ;
        PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddText("Wir laden Sie gerne dazu ein, das Projekt innerhalb einer Testphase von 30 Tagen kostenlos zu testen.\n\n" +
                                                                              "- Voller Funktionsumfang\n" +
                                                                              "- Das Projekt ist nur für Sie sichtbar\n" +
                                                                              "- Demo - Wasserzeichen\n" +
                                                                              "- Allfällige Löschung nach 30 Tagen\n\n") ;
        PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddButton("\uF07A", "kaufen", new Raise(OnClickPurchase), null, 0f, 19f, true);
        PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.LIST).AddButton("\uF05A", "mehr informationen", new Raise(OnClickMoreInfos), null, 0f, 19f, false);
        PanelUserFeedback.Instance.EndList(DialogNavigationType.HAVE_OK, null, new Raise(OnClickLater));

    }

    public bool CheckProject(ProjectMetadata projectData, bool triggerDemoMode = true)
    {
        // For example, a project with an inactive subscription returns true; with triggerDemoMode
        // false it is only reported and no dialog opens.
        bool demo =  !projectData.GetSubscriptionIsActive();
        if(demo && triggerDemoMode)
        {
            EnableDemoMode(projectData);
        }
        return demo;
    }
}
