/*
 * A Unity list row that shows a message's title and a new-or-old icon once SetUp runs, and
 * activates that message's panel when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageEntry : MonoBehaviour
{
    [Header("Connections")]
    public Text MessageStateIcon;
    public Text Title;

    [Header("Attributes")]
    public string IconNew;
    public string IconOld;

    private MessageWindow MessageWindow;
    private int Index = -1;
    private MessageData Message;

    protected bool IsSetUp = false;
    protected bool IsAwoken = false;

    public void SetUp(MessageWindow messageWindow, int index, bool isNew, MessageData message)
    {
        MessageWindow = messageWindow;
        Index = index;
        Message = message;

        this.Title.text = message.GetTitle();
        // The icon text comes from one of the two inspector strings, chosen by isNew.
        MessageStateIcon.text = isNew ? IconNew : IconOld;
    }

    public void OnClick()
    {
        // SetUp must run first, because Message is null until then and this call throws.
        Message.GetPanel().SetActive(true);
    }
}
