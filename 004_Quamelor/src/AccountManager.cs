/*
 * Keeps a static reference to the scene's account component and wraps two account coroutines.
 * AutoLogin shows a loading entry, waits for Account.Login with empty credentials, then closes the
 * entry. Refresh waits for the sharing window's response-request refresh.
 */
using Prirevo.AccountUtil;
using System.Collections;
using UnityEngine;

public class AccountManager : MonoBehaviour
{
    //  STATIC
    public static AccountManager WorldReference;

    //  VARIABLES
    protected bool IsAwoken;

    //  UNITY CALLS
    protected void Awake()
    {
        if (!IsAwoken)
        {
            WorldReference = this;
        }
    }

    //  RUNTIME FUNCTIONS
    public IEnumerator Refresh()
    {
        yield return StartCoroutine(SharingResponseWindow.WorldReference.RefreshResponseRequests());
    }

    public IEnumerator AutoLogin( Quamelor.BaseDALMERA.Delegates.SetString callbackOnComplete = null )
    {
        Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StartLoading("verbindet", "AccountManager::AutoLogin");

        yield return StartCoroutine(Account.Login(string.Empty, string.Empty, false, callbackOnComplete));

        // StopLoading gets the same key that StartLoading was given at the top, which pairs the
        // two calls.
        Quamelor.BaseDALMERA.UI.BaseLoadingScreen.Instance.StopLoading("AccountManager::AutoLogin");
    }
}
