/*
 * Shows an icon text inside a square border that shrinks from 400 to 200 units over the duration
 * passed to SetUp, then destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickPopup : MonoBehaviour
{
    #region Connections
    [Header("Connections")]
    public Text IconText;
    public RectTransform Border;
    #endregion

    #region Status
    private string IconString;
    private float Speed;
    protected bool IsAwoken = false;
    private float CurrentBorderNor;
    private float CurrentBorder;
    private float MaxBorder = 400;
    private float MinBorder = 200;
    #endregion

    #region Initialization
    protected void Awake()
    {
        if (IsAwoken == false)
        {
            IsAwoken = true;
        }
    }

    public void SetUp(string icon, float duration)
    {
        Awake();
        IconString = icon;
        IconText.text = IconString;
        // A duration of 0.5 gives a speed of 2, so after 0.25 s the normalized value is 0.5 and
        // the border is 300.
        Speed = 1.0f / duration;
        CurrentBorderNor = 1;
    }
    #endregion

    #region Event functions
    private void Update()
    {
        CurrentBorderNor -= Time.deltaTime * Speed;
        // Once the value drops below zero the object is destroyed, and the return skips resizing
        // on that frame.
        if (CurrentBorderNor < 0)
        {
            Destroy(gameObject);
            return;
        }
        CurrentBorder = Mathf.Lerp(MinBorder, MaxBorder, CurrentBorderNor);
        Border.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, CurrentBorder);
        Border.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, CurrentBorder);
    }
    #endregion
}
