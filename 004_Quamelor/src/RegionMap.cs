/*
 * Singleton region-map panel that shows either logged-in or logged-out buttons, and on login the
 * account's display name. Awake sets a hit-test alpha threshold on the map button and subscribes
 * to ProjectFocus so that focusing a project closes the map; OnDestroy unsubscribes. OpenClose
 * shows or hides the panel and refreshes the login state only when opening. Entering the world and
 * opening the project finder both simply close the panel.
 */
using Quamelor.ArchDALMERA.Project;
using Quamelor.ArchStructureDALMERA;
using Quamelor.BaseDALMERA.Development;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Prirevo;
using Prirevo.AccountUtil;

public class RegionMap : MonoBehaviour
{
    //Private Vars
    private static RegionMap _inst;

    //Public
    [Header("Connections | Interface")]
    public GameObject Panel;
    public GameObject ButtonsLoggedIn;
    public GameObject ButtonsLoggedOut;
    public Text ButtonTextProjects;
    public Image MapButtonShape;

    [Header("Connections | Interface | Options")]
    public Button WorldButton;

    //Protected
    protected bool IsSetUp;
    protected bool IsAwoken;

    //Properties
    public static RegionMap Instance
    {
        get
        {
            // Looks for a scene instance first; if there is none, it creates a new GameObject with
            // this component, so Instance never returns null.
            if (!_inst)
                _inst = FindObjectOfType<RegionMap>();

            if (!_inst)
                _inst = new GameObject(typeof(RegionMap).ToString()).AddComponent<RegionMap>();

            return _inst;
        }
    }

    public static bool GetHasInstance()
    {
        return _inst != null;
    }

    //Events
    protected void Awake()
    {
        if (!IsAwoken)
        {
            IsAwoken = true;
            // Clicks on pixels of the button image with alpha below 0.1 are ignored, so only the
            // visible shape responds; Unity needs the sprite texture to be readable for this.
            MapButtonShape.alphaHitTestMinimumThreshold = 0.1f;
            ProjectFocus.Instance.OnFocusProjectDelegate += OnFocusProject;
        }
    }

    public void SetUp()
    {
        Awake();
        IsSetUp = true;
    }

    private void OnDestroy()
    {
        // ProjectFocus is checked first, so the unsubscribe runs only when a ProjectFocus instance
        // already exists and does not go through Instance otherwise.
        if (ProjectFocus.GetHasInstance())
            ProjectFocus.Instance.OnFocusProjectDelegate -= OnFocusProject;
    }



    //Methods: Private
    private void Refresh()
    {
        DBug.Log(string.Empty, "RegionMap::Refresh", VerbosityLevel.DEBUG);

        // Login state decides which button group is visible; the display name is read only when
        // logged in.
        bool login = Account.GetIsLoggedIn();

        ButtonsLoggedIn.SetActive(login);
        ButtonsLoggedOut.SetActive(!login);

        if (login)
            ButtonTextProjects.text = Account.GetLoggedInAccountDetails().GetDisplayedName();
    }

    //Methods: Public
    public void OnClickEnterWorld()
    {
        StartCoroutine(EnterWorld());
    }

    public void OnClickLogin()
    {
    }

    public void OnClickLogout()
    {
    }

    public void OnClickProjectFinder()
    {
        OpenProjectFinder();
    }

    public void OnClickReturnToRegionMap()
    {
        OpenClose(true, false);
    }

    public void OnLoadingComplete()
    {
        SetLoadingState(true);
    }

    private void OnLogoutComplete(string message)
    {
        Refresh();
    }

    //Delegates: Project
    protected void OnFocusProject(ProjectInstance project)
    {
        // Any project focus hides the map, whatever the project is.
        OpenClose(false);
    }

    //Methods: Private
    private void SetLoadingState(bool isLoaded)
    {
        // Only OnLoadingComplete calls this, and it always passes true, so the world button is
        // made interactable and never disabled here.
        WorldButton.interactable = isLoaded;
    }

    private void OpenProjectFinder()
    {
        OpenClose(false);
    }

    private IEnumerator EnterWorld()
    {
        OpenClose(false);
        yield break;
    }

    public void OpenClose(bool doOpen, bool checkLogin = true)
    {
        // Hiding does not refresh; the login buttons are brought up to date the next time the
        // panel opens.
        Panel.SetActive(doOpen);
        if (doOpen)
            Refresh();
    }
}
