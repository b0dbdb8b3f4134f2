/*
 * Lets the user lock or unlock a set of buttons by holding an input down for a while. ButtonDown
 * starts a timer and Abort cancels it. Update toggles the lock once the hold passes the threshold
 * for the current state. The locked state is stored in PlayerPrefs under a key built from the
 * project id, so SetUp must run before UpdateLock for the right key to be read.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLock : MonoBehaviour
{
    public GameObject LockIcon;
    public Button[] ButtonsToLock;

    public string LockName = "Model";
    /// <summary>
    /// A hold must last more than 5 s to lock, and more than 10 s to unlock an already locked set.
    /// </summary>
    private float TimeUntilLock = 5f;
    private float TimeUntilUnlock = 10f;

    private string CurrentProjID = string.Empty;

    private bool IsUnlocked = true;

    private bool IsRunning;
    private float TimeSpent;
    public void SetUp(string projID)
    {
        CurrentProjID = projID;
    }

    private void Update()
    {
        if (IsRunning)
        {
            TimeSpent += Time.deltaTime;
            // The threshold follows the current state. While unlocked, lock after more than 5 s;
            // while locked, unlock after more than 10 s.
            if (TimeSpent > (IsUnlocked ? TimeUntilLock : TimeUntilUnlock))
            {
                // Stopping the timer makes one hold toggle only once; another ButtonDown is needed
                // for the next toggle.
                IsRunning = false;
                UnLock(!IsUnlocked);
            }
        }
    }

    private void UnLock(bool doUnlock)
    {
        IsUnlocked = doUnlock;
        // Stores 1 for locked and 0 for unlocked, under projID + LockName + "Locked".
        PlayerPrefs.SetInt(CurrentProjID + LockName + "Locked", doUnlock ? 0 : 1);
        for (int i = 0, j= ButtonsToLock.Length; i<j; i++)
        {
            ButtonsToLock[i].interactable = doUnlock;
            LockIcon.SetActive(true);
            Invoke("HideLockIcon", 1f);
        }
    }

    private void HideLockIcon()
    {
        LockIcon.SetActive(false);
    }


    // Events
    // -------------------------------
    public void ButtonDown()
    {
        IsRunning = true;
        TimeSpent = 0f;
    }

    public void Abort()
    {
        IsRunning = false;
    }


    public void UpdateLock()
    {
        // Only an explicitly stored 1 applies the lock; a missing key leaves the buttons as they
        // are.
        if (PlayerPrefs.HasKey(CurrentProjID + LockName + "Locked") && PlayerPrefs.GetInt(CurrentProjID + LockName + "Locked") == 1)
        {
            Debug.Log("Model Switch Locked");
            UnLock(false);
        }
    }
}
