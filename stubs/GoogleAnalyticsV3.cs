// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3): prints each event and transaction and sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }

    public string androidTrackingCode, IOSTrackingCode, otherTrackingCode;
    public string productName, bundleIdentifier, bundleVersion;
    public bool sendLaunchEvent;
    public DebugMode logLevel = DebugMode.WARNING;

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log(string.Format("[Analytics] event {0} / {1} / {2} / {3}", eventCategory, eventAction, eventLabel, value));
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
    {
        Debug.Log(string.Format("[Analytics] transaction {0} / {1} / {2} / {3} / {4}", transID, affiliation, revenue, tax, shipping));
    }

    /// <summary>
    /// This only logs, while the real plug-in ends its tracking session here.
    /// </summary>
    public void StopSession()
    {
        Debug.Log("[Analytics] session stopped");
    }
}
