/*
 * Singleton inbox that keeps two lists of MessageData, unread and read, and mirrors them in the
 * UI. AddNewMessage, AddOldMessage, MarkMessageRead and DeleteMessage change the lists and then
 * call Refresh. While the panel is open, Refresh destroys every spawned entry and instantiates a
 * fresh MessageEntry for each message, unread ones first. Each frame, Update shows the message
 * buttons whenever any message exists and makes the icon colours blink while unread messages
 * remain.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Value type, so List.Contains and Remove match two instances when both their panel reference and
/// their title are equal.
/// </summary>
public struct MessageData
{
    private GameObject Panel;
    private string Title;

    public MessageData(GameObject panel, string title)
    {
        Panel = panel;
        Title = title;
    }

    public GameObject GetPanel()
    {
        return Panel;
    }

    public string GetTitle()
    {
        return Title;
    }
}

public class MessageWindow : MonoBehaviour
{
    //Private Vars
    private static MessageWindow _inst;

    //Public

    [Header("Connections")]

    [Header("Connections | Interface | Panel")]
    public GameObject Panel;

    [Header("Connections | Interface")]
    public RectTransform MessageEntryParent;

    [Header("Connections | Buttons")]
    public GameObject[]     MessageButtons;
    public Text[]           MessageIcons;

    [Header("Resources")]
    public GameObject MessageEntryPrefab;

    [Header("Attributes")]
    public string IconNewMessages;
    public string IconNoMessages;

    public Color IconColorBlinkBright;
    public Color IconColorBlinkDark;
    public Color IconColorDefault;

    //Private
    private const float BlinkSpeed = 1.0f;
    private bool IsOpen;

    //Protected
    protected List<MessageData> NewMessages = new List<MessageData>();
    protected List<MessageEntry> NewMessageEntries = new List<MessageEntry>();

    protected List<MessageData> OldMessages = new List<MessageData>();
    protected List<MessageEntry> OldMessageEntries = new List<MessageEntry>();

    //Properties
    public static MessageWindow Instance
    {
        get
        {
            // Looks for a scene instance first; if there is none, it creates a new GameObject with
            // this component, so Instance never returns null.
            if (!_inst)
                _inst = FindObjectOfType<MessageWindow>();

            if (!_inst)
                _inst = new GameObject(typeof(MessageWindow).ToString()).AddComponent<MessageWindow>();

            return _inst;
        }
    }

    public static bool GetHasInstance()
    {
        return _inst != null;
    }

    public bool GetHasNewMessages()
    {
        return NewMessages.Count > 0;

    }
    public bool GetHasOldMessages()
    {
        return OldMessages.Count > 0;

    }
    public bool GetHasAnyMessages()
    {
        return GetHasNewMessages() || GetHasOldMessages();
    }

    //Events
    private void Update()
    {
        RefreshMessageButtonAnimation();
    }

    //Methods
    public void Refresh()
    {
        RefreshMessageButtonAnimation();

        // With the panel closed, only the buttons are updated; entries are rebuilt when OpenClose
        // opens the panel.
        if (!IsOpen)
            return;

        // Old entries are destroyed before respawning, so each message shows exactly one entry and
        // indices start at 0 in each list.
        ClearMessageEntries();
        SpawnMessageEntries(true,   NewMessages,    ref NewMessageEntries);
        SpawnMessageEntries(false,  OldMessages,    ref OldMessageEntries);
    }

    public void RefreshMessageButton()
    {
        // quick=false also lets the no-unread branch reset the icon colours to IconColorDefault;
        // Update and Refresh never do that.
        RefreshMessageButtonAnimation(false);
    }

    //Message Animation
    private void RefreshMessageButtonAnimation(bool quick=true)
    {
        bool hasAny = GetHasAnyMessages();
        for (int i = 0; i < MessageButtons.Length; i++)
        {
            if (MessageButtons[i] == null)
                continue;

            MessageButtons[i].SetActive(hasAny);
        }
        if (GetHasNewMessages())
        {
            float time = BlinkSpeed * Time.timeSinceLevelLoad; 
            // Sawtooth from 1 down to 0 once per second; for example, at 2.25 s, time%1 is 0.25,
            // so speed is 0.75 and the colour is 75% of the way toward bright, then it jumps back
            // to bright at each whole second.
            float speed = 1.0f - (time % 1.0f);
            for (int i = 0; i < MessageIcons.Length; i++)
            {
                if (MessageButtons[i] == null)
                    continue;

                MessageIcons[i].color = Color.Lerp(IconColorBlinkDark, IconColorBlinkBright, speed);                
            }
        }
        else
        {
            // Update calls this every frame with quick=true, so the default colour is not
            // reapplied each frame.
            if (quick)
                return;

            for (int i = 0; i < MessageIcons.Length; i++)
            {
                MessageIcons[i].color = IconColorDefault;
            }
        }
    }

    //Private

    private void ClearMessageEntries()
    {
        for (int i = 0; i < NewMessageEntries.Count; i++)
        {
            Destroy(NewMessageEntries[i].gameObject);
        }
        NewMessageEntries.Clear();

        for (int i = 0; i < OldMessageEntries.Count; i++)
        {
            Destroy(OldMessageEntries[i].gameObject);
        }
        OldMessageEntries.Clear();
    }

    //Control
    public void OnClickOpen()
    {
        OpenClose(true);
    }

    public void OnClickClose()
    {
        OpenClose(false);
    }

    //Workers
    private void SpawnMessageEntries(bool isNew, List<MessageData> messages, ref List<MessageEntry> entries)
    {
        for (int i = 0; i < messages.Count; i++)
        {
            GameObject entryObj = Instantiate(MessageEntryPrefab, MessageEntryParent);
            MessageEntry entry = entryObj.GetComponent<MessageEntry>();
            entries.Add(entry);

            // Each entry gets its index within its own list and a flag saying whether that list is
            // the unread one.
            entry.SetUp(this, i, isNew, messages[i]);
        }
    }

    public void Open()
    {
        OpenClose(true);
    }

    public void OpenClose(bool doOpen)
    {
        IsOpen = doOpen;
        Panel.SetActive(IsOpen);

        // Opening goes through Refresh, which rebuilds the entries; closing only hides the panel
        // and leaves the spawned entries in place.
        if (IsOpen)
            Refresh();
    }

    //External Inerface
    public void AddNewMessage(MessageData message)
    {
        // Duplicates, meaning an equal panel and title, are ignored, but Refresh still runs.
        if (!NewMessages.Contains(message))
            NewMessages.Add(message);

        Refresh();
    }

    public void AddOldMessage(MessageData message)
    {
        if (!OldMessages.Contains(message))
            OldMessages.Add(message);

        Refresh();
    }

    public void MarkMessageRead(MessageData message)
    {
        // Only unread messages move to the read list; AddOldMessage refreshes too, so this path
        // refreshes twice.
        if (NewMessages.Contains(message))
        {
            NewMessages.Remove(message);
            AddOldMessage(message);
        }

        Refresh();
    }

    /// <summary>
    /// Removes the message from whichever list holds it; an unknown message just triggers a
    /// refresh.
    /// </summary>
    public void DeleteMessage(MessageData message)
    {
        if (NewMessages.Contains(message))
            NewMessages.Remove(message);

        if (OldMessages.Contains(message))
            OldMessages.Remove(message);

        Refresh();
    }
}
