/*
 * Manages the client's login session with the server as static state. A login sends a username and
 * password through AccountRequests. A successful reply stores the trimmed Set-Cookie header, marks
 * the session active, fetches the account details and starts a refresh loop. Login with no
 * username picks, in order, a stored credential pair, the relogin screen or the public account,
 * and Logout falls back to the public account. Credentials persist in PlayerPrefs under the key
 * constants, and results reach callers through SetString callbacks, often captured with
 * CallbackData.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using Prirevo.DataUtil;
using Prirevo.UI;

namespace Prirevo.AccountUtil
{
    public class Account
    {
        private static bool SessionActive = false;
        /// <summary>
        /// Raised by each saved session; a refresh loop keeps running only while this still equals
        /// the value it was started with, so older loops stop after a newer login.
        /// </summary>
        private static int SessionIterator = 0;
        /// <summary>
        /// Set from the fetched account details; DeleteSession sets it to true, so a cleared
        /// session counts as public until new details arrive.
        /// </summary>
        private static bool IsPublicUser = false;
        internal const string CookieKey = "Cookie";
        /// <summary>
        /// Session cookie that request builders such as MicrositeRequests send as the Cookie
        /// header; empty after DeleteSession.
        /// </summary>
        private static string Cookie = "";
        internal const string LoadedUsernameKey = "LoadedAccountUsername";
        internal const string SavedUsernameKey = "SavedAccountUsername";
        internal const string SavedPasswordKey = "SavedAccountPassword";

        /// <summary>
        /// Prefix put on a failed login reply; SavedLogin and CustomLogin test results for it to
        /// tell failure from success.
        /// </summary>
        internal const string LoginFailedString = "Login Failed: ";
        private static AccountData AccountDetails = null;
        /// <summary>
        /// Minutes between session refreshes; UpdateSession multiplies by 60, so 25 gives 1500
        /// seconds.
        /// </summary>
        internal const float SessionTickDuration = 25f;

        internal static SetString SessionExpiredCallback;

        public static Raise OnAccountSwitchedDelegate;

        public static bool GetIsAuthenticated()
        {
            return SessionActive;
        }

        public static bool GetIsLoggedIn()
        {
            // A session held by the public account is authenticated but does not count as logged
            // in.
            return SessionActive && !IsPublicUser;
        }

        public static bool GetIsPublicUser()
        {
            return SessionActive && IsPublicUser;
        }

        internal static string GetCookie()
        {
            return Cookie;
        }

        public static bool GetHasLoadedLogin()
        {
            return PlayerPrefs.HasKey(LoadedUsernameKey);
        }

        public static string GetLoadedUsername()
        {
            if (!PlayerPrefs.HasKey(LoadedUsernameKey))
            {
                return "";
            }
            return PlayerPrefs.GetString(LoadedUsernameKey);
        }

        public static bool GetHasSavedLogin()
        {
            return PlayerPrefs.HasKey(SavedUsernameKey);
        }

        private static string GetSavedUsername()
        {
            if (!PlayerPrefs.HasKey(SavedUsernameKey))
            {
                return "";
            }
            return PlayerPrefs.GetString(SavedUsernameKey);
        }

        private static string GetSavedPassword()
        {
            if (!PlayerPrefs.HasKey(SavedPasswordKey))
            {
                return "";
            }
            return PlayerPrefs.GetString(SavedPasswordKey);
        }

        /// <summary>
        /// These getters return an empty string for the public account or for no session, so
        /// AccountDetails is read only while a non-public session is active.
        /// </summary>
        public static string GetLoggedInUserMail()
        {
            if (!GetIsLoggedIn())
            {
                return "";
            }
            return AccountDetails.GetMail();
        }

        public static string GetLoggedInUserFirstName()
        {
            if (!GetIsLoggedIn())
            {
                return "";
            }
            return AccountDetails.GetFirstName();
        }

        public static string GetLoggedInUserLastName()
        {
            if (!GetIsLoggedIn())
            {
                return "";
            }
            return AccountDetails.GetLastName();
        }

        public static AccountData GetLoggedInAccountDetails()
        {
            return AccountDetails;
        }

        /// <summary>
        /// Refresh loop that wakes every SessionTickDuration minutes and calls Login with no
        /// arguments, which reuses the stored pair or the public account. It stops once the session
        /// is deleted or a newer session has raised SessionIterator. That relogin itself saves a
        /// new session and starts a fresh loop, so the current loop ends on its next wake.
        /// </summary>
        private static IEnumerator UpdateSession(int sessionIterator)
        {
            bool KeepUpdating = true;

            while (KeepUpdating)
            {
                yield return new WaitForSeconds(SessionTickDuration * 60.0f);
                if (!SessionActive || SessionIterator != sessionIterator)
                {
                    break;
                }
                yield return Core.StartCoroutine(Account.Login());
            }
        }

        /// <summary>
        /// Always records the username as the loaded login. With saveLoginData the pair is stored;
        /// otherwise a stored pair is removed only if it belongs to another user. Example: with 'a'
        /// stored, logging in as 'b' without saving deletes it, and logging in as 'a' without
        /// saving keeps it.
        /// </summary>
        private static void RememberUserLogin(string username = "", string password = "", bool saveLoginData = false)
        {
            PlayerPrefs.SetString(LoadedUsernameKey, username);
            if (saveLoginData)
            {
                PlayerPrefs.SetString(SavedUsernameKey, username);
                PlayerPrefs.SetString(SavedPasswordKey, password);
            }
            else if (GetSavedUsername() != username)
            {
                PlayerPrefs.DeleteKey(SavedUsernameKey);
                PlayerPrefs.DeleteKey(SavedPasswordKey);
            }
        }

        /// <summary>
        /// Clearing all three keys makes the next automatic Login fall through to the public
        /// account.
        /// </summary>
        private static void ForgetUserLogin()
        {
            PlayerPrefs.DeleteKey(LoadedUsernameKey);
            PlayerPrefs.DeleteKey(SavedUsernameKey);
            PlayerPrefs.DeleteKey(SavedPasswordKey);
        }

        /// <summary>
        /// Shared login step for every path. A username of "ping" only passes the raw reply on,
        /// saving no session and adding no failure prefix. For any other username, a success saves
        /// the session before the callback runs, and an error prefixes the reply with
        /// LoginFailedString. The callback is skipped when the reply text is empty.
        /// </summary>
        private static IEnumerator BaseLogin(string username, string password, SetString callback = null)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::BaseLogin: " + username);
            }
            string DownloadedData = "";
            UnityWebRequest www = AccountRequests.Login(username, password);
            yield return www.SendWebRequest();
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::BaseLogin: Received answer for: " + username);
            }
            DownloadedData = Core.GetDownloadHandlerTextSafely(www.downloadHandler);
            Core.DebugWebRequest(www, callback);

            if (username != "ping")
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    yield return Core.StartCoroutine(SaveSession(www, DownloadedData));
                }
                else
                {
                    DownloadedData = LoginFailedString + DownloadedData;
                }
            }

            if (callback != null && !string.IsNullOrEmpty(DownloadedData))
            {
                callback(DownloadedData);
            }
        }

        /// <summary>
        /// BaseLogin waits on this, so its callback fires only after the session is active and the
        /// details request has finished.
        /// </summary>
        private static IEnumerator SaveSession(UnityWebRequest www, string downloadedData)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::SaveSession");
            }

            SessionActive = true;
            // Incrementing first makes any running refresh loop stale; the loop handed over below
            // captures the new value.
            SessionIterator += 1;
            Cookie = www.GetResponseHeader("Set-Cookie");
            // Removes the last 18 characters, the length of the attribute suffix; a header no
            // longer than that is kept whole. Example: 'sid=42; Path=/; HttpOnly' becomes
            // 'sid=42'.
            if (Cookie.Length > "; Path=/; HttpOnly".Length)
            {
                Cookie = Cookie.Substring(0, Cookie.Length - "; Path=/; HttpOnly".Length);
            }
            yield return Core.StartCoroutine(RefreshAccountDetails());
            Core.GetCoroutine(UpdateSession(SessionIterator));
            if (OnAccountSwitchedDelegate != null)
            {
                OnAccountSwitchedDelegate();
            }
        }

        private static IEnumerator PublicLogin(SetString callback = null)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::PublicLogin");
            }
            yield return Core.StartCoroutine(BaseLogin(Database.GetDatabase().GetPublicUserMail(), Database.GetDatabase().GetPublicUserPassword(), callback));
        }

        /// <summary>
        /// Tries the stored pair. A reply starting with LoginFailedString falls back to the public
        /// account with the caller's callback; otherwise a non-empty reply is passed on.
        /// </summary>
        private static IEnumerator SavedLogin(SetString callback = null)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::SavedLogin: " + GetSavedUsername());
            }
            var savedLoginResult = new CallbackData<string>();
            yield return Core.StartCoroutine(BaseLogin(GetSavedUsername(), GetSavedPassword(), savedLoginResult.SetData));
            if (savedLoginResult.GetData().StartsWith(LoginFailedString))
            {
                yield return Core.StartCoroutine(PublicLogin(callback));
            }
            else
            {
                if (callback != null && !string.IsNullOrEmpty(savedLoginResult.GetData()))
                {
                    callback(savedLoginResult.GetData());
                }
            }
        }

        /// <summary>
        /// Explicit login that remembers the pair through RememberUserLogin only for a non-empty,
        /// non-failed reply and a username other than "ping". Unlike the other paths, its callback
        /// runs even when the reply is empty.
        /// </summary>
        public static IEnumerator CustomLogin(string username, string password, bool saveLogin = false, SetString callback = null)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::CustomLogin: " + username);
            }
            var customLoginResult = new CallbackData<string>();
            yield return Core.StartCoroutine(BaseLogin(username, password, customLoginResult.SetData));
            string loginResult = customLoginResult.GetData();
            if (!string.IsNullOrEmpty(loginResult) && !loginResult.StartsWith(LoginFailedString) && username != "ping")
            {
                RememberUserLogin(username, password, saveLogin);
            }
            if (callback != null)
            {
                callback(customLoginResult.GetData());
            }
        }

        /// <summary>
        /// Clears only the in-memory session and leaves PlayerPrefs untouched; ForgetUserLogin is
        /// the separate step for those.
        /// </summary>
        private static void DeleteSession()
        {
            SessionActive = false;
            Cookie = "";
            AccountDetails = null;
            IsPublicUser = true;
            SessionExpiredCallback = null;
        }

        /// <summary>
        /// Entry point for login. An empty username chooses automatically: the stored pair first,
        /// then the relogin screen if only a loaded username exists, else the public account. The
        /// relogin branch hands the callback to the login screen and does not wait for it. Any
        /// non-empty username goes to CustomLogin.
        /// </summary>
        public static IEnumerator Login(string username = "", string password = "", bool saveLogin = false, SetString callback = null)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::Login: " + username);
            }
            Quamelor.Key.CheckUnlocked();
            if (string.IsNullOrEmpty(username))
            {
                DBug.Log("AutoLogin", "Prirevo.Account::Login", VerbosityLevel.SYSTEMSTEPS);

                if (GetHasSavedLogin())
                {
                    if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
                    {
                        Debug.LogWarning("Prirevo.Account::Login: Chose SavedLogin");
                    }
                    yield return Core.StartCoroutine(SavedLogin(callback));
                }
                else if (GetHasLoadedLogin())
                {
                    if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
                    {
                        Debug.LogWarning("Prirevo.Account::Login: Chose ReLogin");
                    }
                    LoginInterface.Instance.OpenReloginScreen(callback);
                }
                else
                {
                    if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
                    {
                        Debug.LogWarning("Prirevo.Account::Login: Chose PublicLogin");
                    }
                    yield return Core.StartCoroutine(PublicLogin(callback));
                }
            }
            else
            {
                if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
                {
                    Debug.LogWarning("Prirevo.Account::Login: Chose CustomLogin");
                }
                yield return Core.StartCoroutine(CustomLogin(username, password, saveLogin, callback));
            }
        }

        /// <summary>
        /// Only a successful server logout clears the session; on error the current session stays.
        /// After clearing, it forgets the stored logins and logs in as the public account, then
        /// passes the logout reply to the callback.
        /// </summary>
        public static IEnumerator Logout(SetString callback = null)
        {
            UnityWebRequest www = AccountRequests.Logout();
            yield return www.SendWebRequest();
            Core.DebugWebRequest(www, callback);

            if (!string.IsNullOrEmpty(www.error))
            {
                DBug.Log("Logout failed: " + www.error, "Prirevo.AccountUtil.Account::Logout", VerbosityLevel.ERRORS);
                yield break;
            }
            DeleteSession();
            ForgetUserLogin();
            yield return Core.StartCoroutine(PublicLogin());

            string DownloadedData = Core.GetDownloadHandlerTextSafely(www.downloadHandler);
            if (callback != null)
            {
                callback(DownloadedData);
            }
        }

        /// <summary>
        /// Fetches a token and opens the front end with it. Example: relativeWeblink '/profile'
        /// gives &lt;front end&gt;/#/token/&lt;token&gt;?redirectTo=/intern/profile. A request
        /// error or a reply without a token ends the routine with no page opened and no callback.
        /// </summary>
        public static IEnumerator OpenAccountLink(string relativeWeblink, SetString callback = null)
        {
            UnityWebRequest www = AccountRequests.Token();
            yield return www.SendWebRequest();
            Core.DebugWebRequest(www, callback);

            if (!string.IsNullOrEmpty(www.error))
            {
                DBug.Log("Token failed: " + www.error, "Prirevo.AccountUtil.Account::OpenAccountLink", VerbosityLevel.ERRORS);
                yield break;
            }

            JSONNode json = JSONNode.Parse(www.downloadHandler.text);
            if (JSONNode.IsNullOrEmpty(json) || string.IsNullOrEmpty(json["token"]))
            {
                DBug.Log("Token invalid: " + www.error, "Prirevo.AccountUtil.Account::OpenAccountLink", VerbosityLevel.ERRORS);
                yield break;
            }
            string token = json["token"];

            Application.OpenURL(Database.GetDatabase().GetApiFrontEnd() + "/#/token/" + token + "?redirectTo=/intern" + relativeWeblink);
            if (callback != null)
            {
                callback(token);
            }
        }

        /// <summary>
        /// Replaces AccountDetails and IsPublicUser from the server reply. On error both keep their
        /// previous values and the callback is not called.
        /// </summary>
        public static IEnumerator RefreshAccountDetails(SetString callback = null)
        {
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::RefreshAccountDetails");
            }
            string DownloadedData = "";
            UnityWebRequest www = AccountRequests.GetDetails();
            yield return www.SendWebRequest();
            Core.DebugWebRequest(www, callback);

            if (!string.IsNullOrEmpty(www.error))
            {
                DBug.Log("Failed", "Prirevo.AccountUtil.Account::RefreshAccountDetails", VerbosityLevel.ERRORS);
                yield break;
            }
            DownloadedData = Core.GetDownloadHandlerTextSafely(www.downloadHandler);
            AccountDetails = new AccountData(JSONNode.Parse(DownloadedData));
            IsPublicUser = AccountDetails.GetIsPublicUser();

            if (callback != null)
            {
                callback(DownloadedData);
            }
            if (Core.GetDebuggingEnabled() && !Core.GetDebugOnlyErrors())
            {
                Debug.LogWarning("Prirevo.Account::RefreshAccountDetails: Done");
            }
        }

        /// <summary>
        /// Requests the first 100 matching accounts, sorted by email ascending. Only non-empty
        /// arguments become filter fields, and every filter value is sent as a string,
        /// isShareholder included.
        /// </summary>
        public static IEnumerator Find(SetString callback, string email = "", string firstName = "", string lastName = "", string address = "", string zipcode = "", string city = "", string country = "", string role = "", string isShareholder = "")
        {
            string DownloadedData = "";

            JSONNode searchData = JSONNode.Empty();
            string paginationKey = "pagination";
            searchData[paginationKey]["offset"] = 0;
            searchData[paginationKey]["limit"] = 100;
            searchData[paginationKey]["sort"]["field"] = "email";
            searchData[paginationKey]["sort"]["order"] = "ASC";
            string filterKey = "filter";
            if (!string.IsNullOrEmpty(email))
            {
                searchData[filterKey]["email"] = email;
            }
            if (!string.IsNullOrEmpty(firstName))
            {
                searchData[filterKey]["firstName"] = firstName;
            }
            if (!string.IsNullOrEmpty(lastName))
            {
                searchData[filterKey]["lastName"] = lastName;
            }
            if (!string.IsNullOrEmpty(address))
            {
                searchData[filterKey]["address"] = address;
            }
            if (!string.IsNullOrEmpty(zipcode))
            {
                searchData[filterKey]["zipcode"] = zipcode;
            }
            if (!string.IsNullOrEmpty(city))
            {
                searchData[filterKey]["city"] = city;
            }
            if (!string.IsNullOrEmpty(country))
            {
                searchData[filterKey]["country"] = country;
            }
            if (!string.IsNullOrEmpty(role))
            {
                searchData[filterKey]["role"] = role;
            }
            if (!string.IsNullOrEmpty(isShareholder))
            {
                searchData[filterKey]["isShareholder"] = isShareholder;
            }

            // With no filter set, an empty email filter is added so the request still carries a
            // filter object.
            if (JSONNode.IsNullOrEmpty(searchData[filterKey]))
            {
                searchData[filterKey]["email"] = "";
            }

            DBug.Log(searchData.ToString(), "Prirevo.AccountUtil.Account::Find", VerbosityLevel.SYSTEMSTEPS);

            UnityWebRequest www = AccountRequests.Find(searchData.ToString());
            yield return www.SendWebRequest();
            Core.DebugWebRequest(www, callback);

            // The callback is called only when the request succeeds.
            if (string.IsNullOrEmpty(www.error))
            {
                DownloadedData = Core.GetDownloadHandlerTextSafely(www.downloadHandler);
                callback(DownloadedData);
            }
        }
    }
}
