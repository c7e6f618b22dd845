using UnityEngine.Analytics;

/// <summary>
/// Hands game events to the analytics service.
/// </summary>
public class AnalyticsService
{
    public static void Report(string eventName)
    {
        Analytics.CustomEvent(eventName);
    }

    public static void ReportToFacebook(string eventName)
    {
        Analytics.CustomEvent(eventName);
    }
}
