/*
 * Detects a lost server connection and switches the app to offline mode with a help panel.
 * TryPingServer runs the database ping with OnServerPingAnswered as its callback. A failed ping,
 * or a matching message passed to CheckMessage, starts the same failure path. That path sets
 * offline mode, records whether local feature data exists and fills the user feedback panel.
 * GetAppIsOperable later reads the recorded flag, so it reflects local data only after a failure
 * has been handled.
 */
#region Namespaces

using System.Collections;
using Quamelor.BaseDALMERA;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.UI;
using Quamelor.Packages.InterfaceDALMERA;
using Prirevo.DataUtil;
using UnityEngine;

#endregion

public class LocalMode : MonoBehaviour
{
    #region Attributes

    public static LocalMode WorldReference;

    [Header("Connections")] public GameObject TextOffline;

    public GameObject TextOfflineNoData;

    protected bool IsAwoken;

    /// <summary>
    /// Written only in the failure path, so it stays false until a connection failure has been
    /// handled.
    /// </summary>
    private bool HasLocalData;

    #endregion

    #region Events

    protected void Awake()
    {
        if (IsAwoken) return;

        IsAwoken = true;
        WorldReference = this;
    }

    #endregion

    #region Init

    public void SetUp()
    {
        Awake();
    }

    #endregion

    #region OfflineHandling

    private void OnServerPingAnswered(bool success)
    {
        DBug.Log("success: " + success, "LocalMode::OnServerPingAnswered", VerbosityLevel.ARBITRARY_MESSAGES, false);
        // Only a failed ping reaches the offline handling; a successful one is just logged.
        if (!success) StartCoroutine(OnFailedServerConnection());
    }

    private IEnumerator OnFailedServerConnection(string message)
    {
        Debug.LogWarning("LocalMode.OnFailedServerConnection: " + message);
        yield return StartCoroutine(OnFailedServerConnection());
    }

    private IEnumerator OnFailedServerConnection()
    {
        DBug.Log(string.Empty, "LocalMode::OnFailedServerConnection", VerbosityLevel.REQUIRED_STRUCTURE, false);
        InternetCapabilities.Instance.SetOfflineMode(true);
        HasLocalData = FeatureLoader.CheckLocalFeatureDataExists();
        // The panel text is in German; the list is filled in order with header text, then help
        // buttons, then footer tools, and EndList finishes it with CLOSE navigation.
        PanelUserFeedback.Instance.ShowPanel("Sie sind offline");
        PanelUserFeedback.Instance.GetSpawner().AddText("Es konnte keine Verbindung hergestellt werden.\n");
        PanelUserFeedback.Instance.GetSpawner().AddText("Die Nutzung der App ist nicht möglich. Mit den folgenden Schritten können Sie das Problem beheben:\n");
        PanelUserFeedback.Instance.GetSpawner().AddButton("\uF7A2", "Prüfen Sie Ihre Internetverbindung", delegate { Application.OpenURL("https://fast.com/de/"); });

        var SetToRestart = PanelUserFeedback.Instance.GetSpawner().AddButton("\uF011", "Starten Sie Ihr Gerät neu");
        // The restart and hotline entries are shown as information only; their buttons are made
        // non-interactive, so clicking them does nothing.
        SetToRestart.GetButton().interactable = false;

        PanelUserFeedback.Instance.GetSpawner().AddButton("\uF0E0", "Bitten Sie Ihren IT-Support um Zugriff auf: https://api.service.example", OpenSupportMailIT);
        PanelUserFeedback.Instance.GetSpawner().AddButton("\uF0E0", "Schreiben Sie uns: support@app.example", OpenSupportMailMilaLin);

        var SetToPhone = PanelUserFeedback.Instance.GetSpawner().AddButton("\uF095", "Hotline: +00 00 000 00 00");
        SetToPhone.GetButton().interactable = false;

        // The footer tools go into the FOOTER area of the same panel rather than into the main
        // list.
        ListPanelSpawner Tools = PanelUserFeedback.Instance.GetSpawner(ListPanelAreaType.FOOTER);
        Tools.AddText("Weitere Hilfsmittel:\n");

        Tools.AddButton(FontAwesome.FileText, "Senden Sie uns das full_log.txt", OpenLog);

        PanelUserFeedback.Instance.MarkAsWarning();

        PanelUserFeedback.Instance.EndList(DialogNavigationType.CLOSE, null, null, null);
        yield break;
    }

    protected void OpenSupportMailIT()
    {
        // Opens a prefilled mail editor for the user to forward to their own IT support, with the
        // recipient field left as a placeholder to fill in.
        Mail.OpenMailEditor("Link nicht erreichbar",
            "Guten Tag\n\n" +
            "Um die App 'MilaLin' nutzen zu können, benötige ich Zugang zu dieser Adresse:\n" +
            "https://api.service.example\n\n" +
            "Wenn die Website korrekt lädt, zeigt sie eine 'Whitelabel Error Page'.\n" +
            "Sollte die Website laden, die App aber weiterhin offline sein, ist ein Eintrag in Ihren Proxy-Server notwendig.\n\n" +
            "Die App können Sie gerne auf https://www.app.example herunterladen.\n" +
            "Für weitere Abklärungen steht Ihnen das MilaLin-Team gerne zur Verfügung: support@app.example\n\n" +
            "Besten Dank für Ihre Unterstützung", "<Adresse Ihres IT-Supports einfügen>", "support@app.example");
    }

    protected void OpenLog()
    {
        DBug.SaveAndOpenFullLog();
    }

    protected void OpenSupportMailMilaLin()
    {
        // The mailto subject and body are URL-encoded, so spaces appear as %20 and line breaks as
        // %0A.
        Application.OpenURL(
            "mailto:support@app.example?subject=Probleme%20beim%20Herstellen%20der%20Verbindung&body=Guten%20Tag%0A%0AWenn%20ich%20MilaLin%20%C3%B6ffne%2C%20bleibt%20die%20App%20beim%20Laden%20stecken%20und%20zeigt%20mir%20an%2C%20dass%20ich%20offline%20bin.%0A%0AWeitere%20Informationen%3A%0A%0A%0ABesten%20Dank");

        // Besides opening the user's mail client, this sends a bug report noting the
        // support-button click as a coroutine.
        StartCoroutine(Mail.SendBugReport(
            "support@app.example", "some", "user", "unknown", false, string.Empty,
            "This user wasn't able to connect to our servers and clicked on the mail support button"));
    }

    public static bool GetAppIsOperable()
    {
        var success = InternetCapabilities.Instance.GetHasInternet();
        if (!success)
        {
            Debug.LogWarning("LocalMode.GetAppIsOperable: No ServerConnection. Looking for local Data...");
            if (!WorldReference.HasLocalData) Debug.LogError("LocalMode.GetAppIsOperable: No local Data!");
        }

        // The app counts as usable with either a connection or local feature data; WorldReference
        // must be set, or this throws a NullReferenceException.
        return success || WorldReference.HasLocalData;
    }

    public void CheckMessage(string message)
    {
        if (InternetCapabilities.Instance.GetHasInternet() && message.Contains("www.error"))
            StartCoroutine(OnFailedServerConnection(message));
    }

    public IEnumerator TryPingServer()
    {
        DBug.Log(string.Empty, "LocalMode::TryPingServer", VerbosityLevel.LIFE_CHECK, false);
        yield return StartCoroutine(Database.PingDatabase(OnServerPingAnswered));
    }

    #endregion
}
