// Stand-in of Google Analytics (GoogleAnalyticsV3): prints each hit.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("Analytics event: " + category + "/" + action + "/" + label + " " + value);
    }
}
