/*
 * Reports a purchase to AppsFlyer as a purchase event carrying the given revenue string.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerManager : MonoBehaviour
{
    public void PurchaseTracking(string revenue)
    {
        AppsFlyer.trackRichEvent(AFInAppEvents.PURCHASE, new Dictionary<string, string> { { AFInAppEvents.REVENUE, revenue } });
    }
}
