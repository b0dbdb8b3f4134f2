 using System.Collections;
 using System.Diagnostics;
 using Quamelor.BaseDALMERA.Data;
 using Quamelor.BaseDALMERA.Delegates;
 using Quamelor.BaseDALMERA.Development;
 using Quamelor.BaseDALMERA.JSON;
 using Quamelor.BaseDALMERA.UI;
 using Prirevo.AccountUtil;
 using UnityEngine;
 using UnityEngine.UI;
 using Debug = Quamelor.BaseDALMERA.Development.DBug;
 using Navigation = UnityEngine.UI.Navigation;
 
 namespace Prirevo.UI {
     /// <summary>
     /// Controls the LoginInterface as well as controls the account panel.
     /// </summary>
     public class LoginInterface : BaseListUI {
 
         /// <summary>
         /// Stores the global login interface
         /// </summary>
         private static LoginInterface _inst;
         public static LoginInterface Instance {
             get {
                 // The Unity null check treats a destroyed component as missing, so a stale
                 // reference is replaced by a scene lookup.
                 if (!_inst)
                     _inst = FindObjectOfType<LoginInterface>();
                 // A component created here has not had SetUp called. Every Open and Close method
                 // refuses to run until SetUp is called.
                 if (!_inst)
                     _inst = new GameObject(typeof(LoginInterface).ToString()).AddComponent<LoginInterface>(); // create new object if needed
 
                 return _inst;
             }
         }
 
         /// <summary>
         /// Determines whether a login interface exist right now or not
         /// </summary>
         /// <returns></returns>
         public static bool GetHasInstance() {
             // This never searches the scene. It stays false until Instance has been read once, or
             // after the component is destroyed.
             return _inst != null;
         }
 
         /// <summary>
         /// Stores the username when switching between logins (logout -> login)s
         /// </summary>
         private string OverrideUsername = "";
         private bool GetIsRelogin() {
             return !string.IsNullOrEmpty(OverrideUsername);
         }
         
        
         /// <summary>
         /// Stores the email when first entering login screen
         /// </summary>
         private string CurrentUsername = "";
         /// <summary>
         /// Stores the password when first entering login screen
         /// </summary>
         private string CurrentPassword = "";
         
         /// <summary>
         /// Stores whether we can close this login screen without logging out or not
         /// </summary>
         protected bool LoginCanBeAborted = true;
         
         /// <summary>
         /// Stores whether the login shall be permanent.
         /// </summary>
         private bool CurrentStayLoggedIn = false;
 
         /// <summary>
         /// Stores the callback which is called when the login is complete
         /// </summary>
         private SetString LoginSuccessfulCallback;
 
         /// <summary>
         /// sets up the class to operate it.
         /// </summary>
         public void SetUp(IListPanel listPanel) {
             // Must be called before OpenLoginScreen, OpenAccountPanel, CheckReloginNecessary or
             // Close, since each of them returns early otherwise.
             IsSetUp = true;
             ListPanel = listPanel;
         }
         protected bool CheckSetUp(string sourceName) {
             if (!IsSetUp) {
                 Debug.Log(sourceName + ": This class is not ready yet. You need to call SetUp first!", "Prirevo.LoginInterface::CheckSetUp", VerbosityLevel.Errors);
             }
             return IsSetUp;
         }
         #region Callbacks
         /// <summary>
         /// Receives whether the user wants to keep his session logged in or not when he logs in.
         /// </summary>
         /// <param name="id"></param>
         /// <param name="isSelected"></param>
         protected void OnSelectStayLoggedIn(Id<ButtonId> id, bool isSelected) {
             Debug.Log("", "Prirevo.LoginInterface::OnSelectStayLoggedIn", VerbosityLevel.MessagesAndErrors);
             CurrentStayLoggedIn = isSelected;
             Debug.Log(CurrentStayLoggedIn, "Prirevo.LoginInterface::OnSelectStayLoggedIn", VerbosityLevel.MessagesAndErrors);
         }
         /// <summary>
         /// Receives the response of the login request. Visualizes possible issues.
         /// </summary>
         /// <param name="response"></param>
         private void OnLoginResponse(string response) {
             if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors()) {
                 UnityEngine.Debug.LogWarning("LoginPanel::OnLoginResponse: " + response);
             }
             if (JSONNode.Parse(response)["success"].AsBool) {
                 if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors()) {
                     UnityEngine.Debug.LogWarning("LoginPanel::OnLoginResponse: success");
                 }
                 // The success screen is built before the callback runs. If the callback draws on
                 // this panel, what it shows replaces the success screen. Swapping the order would
                 // let the success screen overwrite it.
                 ShowScreen_LoginSuccess(response);
                 if (LoginSuccessfulCallback != null) {
                     if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors()) {
                         UnityEngine.Debug.LogWarning("LoginPanel::OnLoginResponse: callback");
                     }
                     LoginSuccessfulCallback(response);
                 }
             }
             else {
                 ShowScreen_LoginFailed();
             }
         }
 
         #endregion
 
 
 
 
         #region Interface
 
         public void OnClickLogout() {
             StartCoroutine(Logout());
         }
         /// <summary>
         /// Closes the login screen
         /// </summary>
         public void OnClickClose() {
             Close();
         }
 
         /// <summary>
         /// Asynchronous method of OpenAccountPanel.
         /// 
         /// You need to wait for login and logout requests to be completed first.
         /// </summary>
         /// <returns></returns>
         protected IEnumerator RunOpenAccountPanel() {
             // if the account user is not authenticated, login first to be sure. 
             // as this class is called after the construction phase, everything should already be set up 
             if (!Account.GetIsAuthenticated()) {
                 // This login is awaited, so the logged-in and relogin checks below see its
                 // result.
                 yield return Account.Login("", "", false);
             }
             if (Account.GetIsLoggedIn()) {
                 Debug.Log(Account.GetLoggedInUserMail(), "Prirevo.LoginInterface::OpenAccountPanel", VerbosityLevel.Verbose);
                 ShowScreen_Logout();
             }
             else if (!CheckReloginNecessary()) {
                 OpenLoginScreen(canBeAborted: true, allowSwitchingAccount: false);
             }
         }
 
         private void SubmitLogout() {
             StartCoroutine(Logout());
         }
         /// <summary>
         /// Asynchronous method to perform logout.
         /// </summary>
         /// <returns></returns>
         private IEnumerator Logout() {
             Debug.Log("", "Prirevo.Interfaces.LoginInterface::Logout", VerbosityLevel.RequestsResponses);
             // The panel is cleared before the request, so the success screen passed as callback
             // draws on an empty panel.
             Close();
             BaseLoadingScreen.Instance.StartLoading("abmelden", "unknown");
             // Waiting for the logout keeps the loading screen up until the request completes. The
             // "unknown" key must match the one given to StartLoading.
             yield return StartCoroutine(Account.Logout(ShowScreen_LogoutSuccess));
             BaseLoadingScreen.Instance.StopLoading("unknown");
             Debug.Log("Done", "Prirevo.Interfaces.LoginInterface::Logout", VerbosityLevel.RequestsResponses);
         }
 
 
         /// <summary>
         /// Public function to navigate to registration website.
         /// </summary>
         public void OpenRegistration() {
             Application.OpenURL("http://portal.example/#/register");
         }
 
         /// <summary>
         /// Called login to perform a login with the current username and password
         /// </summary>
         private void SubmitLogin() {
             StartCoroutine(Login());
         }
         /// <summary>
         /// Asynchronous method to perform login.
         /// </summary>
         /// <returns></returns>
         private IEnumerator Login() {
             BaseLoadingScreen.Instance.StartLoading("anmelden", "LoginInterface::Login");
             // The login form is removed while the request runs. OnLoginResponse then draws either
             // the success screen or the failure screen.
             Close();
 
             // Waiting for the request keeps the loading screen up until the response has been
             // handled. StopLoading must use the same key as StartLoading.
             yield return StartCoroutine(Account.Login(CurrentUsername, CurrentPassword, CurrentStayLoggedIn,
                 OnLoginResponse));
 			
             BaseLoadingScreen.Instance.StopLoading("LoginInterface::Login");
         }
 
 
         /// <summary>
         /// Starts the relogin process by opening a dedicated login screen
         /// </summary>
         private void StartRelogin() {
             // OpenLoginScreen overwrites LoginSuccessfulCallback, so the stored callback is
             // passed along to survive the switch from the relogin screen to the login screen.
             OpenReloginScreen(LoginSuccessfulCallback);
         }
         /// <summary>
         /// Called when the login failed and the user can retry with different credentials
         /// </summary>
         private void RetryLogin() {
             // A locked username stays locked on retry and a free one stays free. When locked, the
             // name is read again from Account instead of reusing OverrideUsername.
             OpenLoginScreen(LoginCanBeAborted, string.IsNullOrEmpty(OverrideUsername), LoginSuccessfulCallback);
         }
 
         /// <summary>
         /// Navigates to the mail app to compose reset password mail
         /// </summary>
         protected void ResetPassword() {
             Quamelor.BaseDALMERA.Mail.OpenMailEditor("MilaLin: Passwort vergessen",
                 "Guten Tag\n\nBitte setzen Sie mein Passwort für diese Mail-Adresse zurück: \n\nBesten Dank\n",
                 Quamelor.BaseDALMERA.Support.Instance.GetSupportMail());
         }
         
         protected void TryMarkAsWarning() {
             // Panels of any other type are shown without the warning mark.
             if (ListPanel is BaseCanvas)
                 ((BaseCanvas)ListPanel).MarkAsWarning();
             else if (ListPanel is BaseListCanvas) {
                 ((BaseListCanvas)ListPanel).ControlledCanvas.MarkAsWarning();
             }
         }
         #endregion
 
 
         #region Rendering
 
         /// <summary>
         /// When opening the screen, this function is called to spawn the login screen 
         /// </summary>
         protected void ShowScreen_Login() {
             ListPanel.ClearPanel();
 
             // The input callbacks fire only when the user edits a field. Pre-setting here is what
             // makes a locked e-mail field still submit its name. The password is cleared so an
             // earlier attempt's password is never resent.
             CurrentUsername = OverrideUsername; // pre-set the current username with the cached one. will be empty otherwise
             CurrentPassword = "";
             CurrentStayLoggedIn = false;
             ListPanel.ShowPanel("Anmelden");
             TryMarkAsWarning();
 
             // email
             ListInputField tmp_inputField = ListPanel.GetSpawner(ListPanelAreaType.Main).AddInputField("E-Mail", OverrideUsername, false,
                 UnityEngine.UI.InputField.ContentType.Standard,
                 delegate(string value) { CurrentUsername = value; });
             // A cached username means the same account must sign in again, so the e-mail can't be
             // changed.
             if (!string.IsNullOrEmpty(OverrideUsername)) {
                 // disable editing of the user parameter in case it is given
                 tmp_inputField.InputField.interactable = false;
             }
             // password
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddInputField("Passwort", "",false, UnityEngine.UI.InputField.ContentType.Password,
                 delegate(string value) { CurrentPassword = value; });
             // set stay logged in
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddToggle("angemeldet bleiben",  false, "", "\uF00C", null, null, OnSelectStayLoggedIn);
             // add navigation
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddNavigation(DialogNavigationType.No_Yes, SubmitLogin);
             // add navigation
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddButton("\uF234", "Kostenlos Registrieren", OpenRegistration);
             // A non-abortable login, such as a relogin, turns closing the panel into a logout.
             if (LoginCanBeAborted) {
                 ListPanel.SetCloseCallback(Close);
             }
             else {
                 ListPanel.SetCloseCallback(SubmitLogout);
             }
             UiElementSelection.Instance.ApplyFirstSelectable();
 
             // The main spawner must be a ListSpawner, otherwise this cast throws. The layout is
             // refreshed after all rows are added, so the new rows are laid out.
             StartCoroutine(((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.Main)).RefreshLayoutGroup());
         }
         /// <summary>
         /// Spawns the relogin screen which looks similar to the normal login screen except that the username cannot be edited.
         /// </summary>
         /// <param name="loginSuccessfulCallback"></param>
         protected void ShowScreen_Relogin(SetString loginSuccessfulCallback = null) {
             Debug.Log("", "Prirevo.LoginInterface::OpenReloginPanel", VerbosityLevel.Verbose);
             // The relogin is always for the account whose login was loaded. StartRelogin later
             // reads it again through OpenReloginScreen.
             OverrideUsername = Account.GetLoadedUsername();
             LoginSuccessfulCallback = loginSuccessfulCallback;
             ListPanel.ClearPanel();
             ListPanel.ShowPanel("Sitzung abgelaufen");
             TryMarkAsWarning();
             // add navigation
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddButton("\uF090", "erneut anmelden", StartRelogin, selected:true);
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddButton("\uF08B", "abmelden", SubmitLogout);
 
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddNavigation(DialogNavigationType.SaveAndClose);
             
             // Dismissing the expired-session screen logs out. The panel can't be closed while
             // keeping the stale session.
             ListPanel.SetCloseCallback(SubmitLogout);
             UiElementSelection.Instance.ApplyFirstSelectable();
             StartCoroutine(((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.Main)).RefreshLayoutGroup());
         }
 
         /// <summary>
         /// Shows the screen that allows the user to logout
         /// </summary>
         protected void ShowScreen_Logout() {
             ListPanel.ClearPanel();
             ListPanel.ShowPanel(Account.GetLoadedUsername());
             TryMarkAsWarning();
             // logout
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddButton("\uF08B", "abmelden", SubmitLogout);
             // add navigation
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddNavigation(DialogNavigationType.SaveAndClose);
             ListPanel.SetCloseCallback(Close);
 
 			StartCoroutine(((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.Main)).RefreshLayoutGroup());
         }
         /// <summary>
         /// Shows a message that the login failed because of wrong credentials
         /// </summary>
         protected void ShowScreen_LoginFailed() {
             ListPanel.ClearPanel();
             ListPanel.ShowPanel("Ungültige Angaben");
             TryMarkAsWarning();
             // info text
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddText("Haben Sie Ihre Zugangsdaten vergessen? Kontaktieren Sie uns auf:\n" + Quamelor.BaseDALMERA.Support.Instance.GetSupportMail() + "\n");
             // add navigation
             ListPanel.GetSpawner(ListPanelAreaType.Main).AddButton("\uF128", "Passwort zurücksetzen", ResetPassword);
             ListDialogNavigation tmp_navigation = ListPanel.GetSpawner(ListPanelAreaType.Main).AddNavigation(DialogNavigationType.Retry, RetryLogin);
 
             // Focus goes to the retry navigation so keyboard or controller users can retry at
             // once.
             UiElementSelection.Instance.Select(tmp_navigation.GetFirstSelectable());
 
             StartCoroutine(((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.Main)).RefreshLayoutGroup());
         }
         /// <summary>
         /// Shows a message that the login was succcessful
         /// </summary>
         protected void ShowScreen_LoginSuccess(string message) {
             ListPanel.ClearPanel();
             ListPanel.ShowPanel("Sie wurden erfolgreich angemeldet", "\uF00C");
             TryMarkAsWarning();
             // add navigation
             ListDialogNavigation tmp_navigation = ListPanel.GetSpawner(ListPanelAreaType.Main).AddNavigation(DialogNavigationType.Save, Close);
             ListPanel.SetCloseCallback(Close);

             UiElementSelection.Instance.Select(tmp_navigation.GetFirstSelectable());

             StartCoroutine(((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.Main)).RefreshLayoutGroup());
 
         }
         /// <summary>
         /// Shows a message that the logout was successful
         /// </summary>
         protected void ShowScreen_LogoutSuccess(string message) {
             ListPanel.ClearPanel();
             ListPanel.ShowPanel("Sie wurden erfolgreich abgemeldet", "\uF00C");
             TryMarkAsWarning();
             // add navigation
             ListDialogNavigation tmp_navigation = ListPanel.GetSpawner(ListPanelAreaType.Main).AddNavigation(DialogNavigationType.Save, Close);
             ListPanel.SetCloseCallback(Close);
 
             UiElementSelection.Instance.Select(tmp_navigation.GetFirstSelectable());
 
 			StartCoroutine(((ListSpawner)ListPanel.GetSpawner(ListPanelAreaType.Main)).RefreshLayoutGroup());
         }
         #endregion
 
 
         /// <summary>
         /// Opens the relogin screen which looks similar to the normal login screen except that the username cannot be edited.
         /// </summary>
         /// <param name="loginSuccessfulCallback"></param>
         public void OpenReloginScreen(SetString loginSuccessfulCallback = null) {
             // allowSwitchingAccount keeps its default of false, so the relogin locks the username
             // and closing the panel logs out.
             OpenLoginScreen(canBeAborted: false, loginSuccessfulCallback: loginSuccessfulCallback);
         }
 
         /// <summary>
         /// Opens the actual LoginScreen. Start this first before using the SubmitLogin function.
         /// </summary>
         /// <param name="loginSuccessfulCallback">A callback function which is called when the login is complete</param>
         public void OpenLoginScreen(bool canBeAborted = true, bool allowSwitchingAccount = false, SetString loginSuccessfulCallback = null) {
             // Without SetUp there is no ListPanel to draw on, so the cached state is left
             // untouched.
             if (!CheckSetUp("OpenLoginScreen")) {
                 return;
             }
             LoginCanBeAborted = canBeAborted;
             // With allowSwitchingAccount false, the username loaded by Account is cached here and
             // ShowScreen_Login locks the e-mail field to it. An empty or null loaded name leaves
             // the field editable, because both checks use IsNullOrEmpty.
             OverrideUsername = allowSwitchingAccount ? "" : Account.GetLoadedUsername(); // if this is set, the user cannot be changed
             LoginSuccessfulCallback = loginSuccessfulCallback;
 
             ShowScreen_Login();
         }
 
         /// <summary>
         /// The account panel can be replaced by overriding this function. This function may still be expanded in the future.
         /// </summary>
         public virtual void OpenAccountPanel() {
             if (!CheckSetUp("OpenAccountPanel")) {
                 return;
             }
             StartCoroutine(RunOpenAccountPanel());
         }
 
         /// <summary>
         /// Opens the relogin interface if the AccessToken of the Account was stored but is now expired.
         /// </summary>
         /// <returns></returns>
         public bool CheckReloginNecessary() {
             if (!CheckSetUp("CheckReloginNecessary")) {
                 // Returning true when not set up keeps callers such as RunOpenAccountPanel from
                 // going on to open a login screen.
                 return true;
             }
             // A stored login that no longer counts as logged in means the session expired. Logged
             // in gives false, and never logged in gives false.
             bool tmp_isReloginNecessary = !Account.GetIsLoggedIn() && Account.GetHasLoadedLogin();
             Debug.Log(tmp_isReloginNecessary, "Prirevo.LoginInterface::CheckReloginNecessary", VerbosityLevel.Verbose);
             if (tmp_isReloginNecessary) {
                 ShowScreen_Relogin();
             }
             return tmp_isReloginNecessary;
         }
 
         /// <summary>
         /// Closes the entire login screen even if the process was not finalized
         /// </summary>
         public void Close() {
             if (!CheckSetUp("Close")) {
                 return;
             }
             // Only the panel is cleared. Cached username, callback and abort flag stay until the
             // next OpenLoginScreen or relogin screen sets them.
             ListPanel.ClearPanel();
         }
     }
 }
