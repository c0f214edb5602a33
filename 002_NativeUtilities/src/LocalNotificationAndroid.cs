/*
 * Holds one Android local notification and converts it to and from a JSON object whose keys are
 * the property names in camel case. The fire date is stored as whole milliseconds since the Unix
 * epoch in m_fire_date.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// This is only used for the android version of the local notification.
/// </summary>
public class LocalNotificationAndroid
{
    public string AlertTypeId { get; set; }
    public string TickerText { get; set; }
    public string AlertTitle { get; set; }
    public string AlertBody { get; set; }
    public string IconName { get; set; }
    public Hashtable UserInfo { get; set; }

    public LocalNotificationAndroid()
    {
    }

    public LocalNotificationAndroid(string jsonNotification)
    {
        // The text must decode to a JSON object; otherwise the as cast yields null and the first
        // lookup throws. A missing key reads as null, which Convert.ToInt64 turns into 0 and the
        // string casts keep as null.
        var notification = JSONUtility.decode_json(jsonNotification, false) as Hashtable;

        m_fire_date = Convert.ToInt64(notification["fireDate"]);
        AlertTypeId = (string) notification["alertTypeId"];
        TickerText = (string) notification["tickerText"];
        AlertTitle = (string) notification["alertTitle"];
        AlertBody = (string) notification["alertBody"];
        IconName = (string) notification["iconName"];
        UserInfo = (Hashtable) notification["userInfo"];
    }

    public DateTime FireDate
    {
        get
        {
            // ToLocalTime treats this unspecified-kind epoch as UTC, so a value of 60000 gives one
            // minute past midnight UTC, returned in local time.
            return new DateTime(1970, 1, 1)
                .Add(new TimeSpan(m_fire_date*TimeSpan.TicksPerMillisecond)).ToLocalTime();
        }
        set
        {
            // The cast truncates toward zero, so 1500.9 milliseconds is stored as 1500.
            m_fire_date = (Int64) (value.ToUniversalTime()
                                        .Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)))
                .TotalMilliseconds;
        }
    }

    public string to_json()
    {
        return new Hashtable
        {
            {"fireDate", m_fire_date},
            {"alertTypeId", AlertTypeId},
            {"tickerText", TickerText},
            {"alertTitle", AlertTitle},
            {"alertBody", AlertBody},
            {"iconName", IconName},
            {"userInfo", UserInfo}
        }.to_json();
    }

    private Int64 m_fire_date;
}
