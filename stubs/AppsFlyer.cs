// Stand-in for the AppsFlyer tracking SDK, which is not on this machine: writes each event to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AFInAppEvents
{
    public const string PURCHASE = "af_purchase";
    public const string REVENUE = "af_revenue";
}

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("AppsFlyer event " + eventName + ": " + string.Join(", ", eventValues.Select(value => value.Key + "=" + value.Value)));
    }
}
