// Stand-in of the AppsFlyer SDK's AppsFlyer: each call is written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void init(string devKey)
    {
        Debug.Log("[AppsFlyer] init devKey=" + devKey);
    }

    public static void setAppID(string appID)
    {
        Debug.Log("[AppsFlyer] setAppID " + appID);
    }

    /// <summary>
    /// Here the event is only logged; the real SDK sends it to AppsFlyer's servers.
    /// </summary>
    public static void trackEvent(string eventName, string eventValue)
    {
        Debug.Log("[AppsFlyer] trackEvent " + eventName + " value=" + eventValue);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[AppsFlyer] trackRichEvent " + eventName + " {" + string.Join(", ", eventValues.Select(v => v.Key + "=" + v.Value)) + "}");
    }
}
