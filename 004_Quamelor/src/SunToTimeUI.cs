/*
 * Shows the world time as text for the time and date and as a rotated clock hand, and forwards
 * scroll input from the interface to WorldTime. Awake picks the SunToTime components, subscribes
 * to the three WorldTime change delegates, and pushes the current values once so the display is
 * right before the first change. OnDestroy removes the subscriptions.
 */
using Quamelor.BaseDALMERA.Delegates;
using Quamelor.BaseDALMERA.TimeUtil;
using Quamelor.BaseDALMERA.UI;
using Prirevo.AccountUtil;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SunToTimeUI : MonoBehaviour
{
    public Text TimeText;
    public Text DateText;
    public RectTransform HandTransform;
    public SunToTime[] Suns = new SunToTime[] { };

    private void Awake()
    {
        // A SunToTime on the same GameObject replaces the inspector list. Otherwise an empty list
        // is filled with every SunToTime in the scene.
        SunToTime loc_Self = gameObject.GetComponent<SunToTime>();
        if (loc_Self != null)
        {
            Suns = new SunToTime[] { loc_Self };
        }
        
        if (Suns.Length == 0)
        {
            Suns = FindObjectsOfType<SunToTime>();
        }

        WorldTime.Instance.OnTimeChangeStringDelegate += SetTime;
        SetTime(WorldTime.Instance.GetTimeString());

        WorldTime.Instance.OnDateChangeStringDelegate += SetDate;
        SetDate(WorldTime.Instance.GetDateString());

        WorldTime.Instance.OnDateTimeChangeDelegate += SetDateTime;
        SetDateTime(WorldTime.Instance.GetDateTime());
    }

    private void OnDestroy()
    {
        // Checks that an instance exists before touching WorldTime.Instance to unsubscribe.
        if (WorldTime.GetHasInstance())
        {
            WorldTime.Instance.OnTimeChangeStringDelegate -= SetTime;
            WorldTime.Instance.OnDateChangeStringDelegate -= SetDate;
            WorldTime.Instance.OnDateTimeChangeDelegate -= SetDateTime;
        }
    }

    public void OnInterfaceScrollMinute(float dir)
    {
        WorldTime.Instance.OnInterfaceScrollMinute(dir);
    }

    public void OnInterfaceScrollDay(float dir)
    {
        WorldTime.Instance.OnInterfaceScrollDay(dir);
    }

    public void OnInterfaceScrollMonth(float dir)
    {
        WorldTime.Instance.OnInterfaceScrollMonth(dir);
    }

    public void SetTime(string text)
    {
        TimeText.text = text;
    }

    public void SetDate(string text)
    {
        DateText.text = text;
    }

    public void SetDateTime(DateTime dateTime)
    {
        // The hand turns through the day clockwise, one full turn per 24 hours. At 18:30, (18 +
        // 30/60) / 24 = 0.7708, giving -277.5 degrees about z.
        HandTransform.localRotation = Quaternion.Euler(0, 0, ((dateTime.Hour + (dateTime.Minute / 60f)) / 24f) * -360f);
    }
}
