// Stand-in of the Umeng analytics SDK's Analytics (Umeng): each call is written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Only logs its calls: nothing reaches Umeng's servers, unlike the real SDK, which records
    /// these events and sends them.
    /// </summary>
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("[Umeng] Start appKey=" + appKey + " channelId=" + channelId);
        }

        public static void Event(string eventId)
        {
            Debug.Log("[Umeng] Event " + eventId);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Debug.Log("[Umeng] Event " + eventId + " {" + string.Join(", ", attributes.Select(a => a.Key + "=" + a.Value)) + "}");
        }

        public static void PageBegin(string pageName)
        {
            Debug.Log("[Umeng] PageBegin " + pageName);
        }

        public static void PageEnd(string pageName)
        {
            Debug.Log("[Umeng] PageEnd " + pageName);
        }
    }
}
